using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// TestLoadWin started as the README starts it; it writes its report to the registry.
	/// </summary>
	public partial class TestLoadWinTests
	{
		internal static string Report(string typeName)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestLoadWin.exe");
			// On a display of its own, with a window manager that activates its form, as the README
			// starts it: the tests' own windows cannot take the activation it waits for.
			ProcessStartInfo psi = new ProcessStartInfo("xvfb-run", "-a sh -c \"openbox 2>/dev/null & sleep 1; exec mono \\\"$0\\\" \\\"$1\\\"\" \"" + exe + "\" \"" + typeName + "\"");
			psi.UseShellExecute = false;
			using (Process p = Process.Start(psi))
			{
				Assert.True(p.WaitForExit(60000));
			}
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(CyvoLix.EPAppReg.KEY_Base))
				return (string)rk.GetValue("TestLoad");
		}

		[Fact]
		public void LoadsTextFileReaderAndListsItsMembers()
		{
			string s = Report("ValroRel.TextFileReader, ValroRel");
			Assert.StartsWith("ValroRel.TextFileReader, ValroRel \r\nLoading OK.", s);
			Assert.Contains("***Property count: 9\r\nName:\r\nFilename:\r\nOpened:False\r\n", s);
			Assert.Contains("Event:Open\r\nEvent:EndOfFile\r\nEvent:Error\r\n", s);
			Assert.Contains("***Method count: 5\r\nMethod:Set property\r\nMethod:ReadLine\r\n", s);
			Assert.EndsWith("No errors found", s);
		}

		[Fact]
		public void LoadsTextFileWriter()
		{
			string s = Report("ValroRel.TextFileWriter, ValroRel");
			Assert.Contains("***Property count: 8\r\n", s);
			Assert.Contains("Method:WriteLine\r\nMethod:SetText\r\n", s);
			Assert.EndsWith("No errors found", s);
		}

		[Fact]
		public void LoadsThePlayers()
		{
			string s = Report("EPFlash.clsEPFlash, EPFlash");
			Assert.Contains("Event:Finish\r\n***Method count: 13\r\n", s);
			Assert.EndsWith("No errors found", s);
			s = Report("EPAuthorware.EPAuthorwarePlayer, EPAuthorware");
			Assert.Contains("DockType:Fill\r\nPlayState:0\r\n", s);
			Assert.EndsWith("No errors found", s);
		}

		[Fact]
		public void LoadsTheMediaPlayer()
		{
			string s = Report("EPQuartz.clsEPQuartz, EPQuartz");
			Assert.Contains("***Event count: 2\r\nEvent:Finish\r\nEvent:Error\r\n***Method count: 11\r\n", s);
			Assert.EndsWith("No errors found", s);
		}

		[Fact]
		public void UnknownTypeGivesCannotLocate()
		{
			string s = Report("ValroRel.NoSuchType, ValroRel");
			Assert.Equal("ValroRel.NoSuchType, ValroRel \r\nCannot locate the DLL file or dependent files", s);
		}

		/// <summary>
		/// ImageBox and Scanner host ActiveX controls; Mono cannot make an AxHost's window, and the
		/// failure takes the form the performer is put on with it.
		/// </summary>
		[Fact]
		public void ImagingPerformersLoadButTheirActiveXControlsCannotBeShown()
		{
			foreach (string t in new string[] { "TalveNex.ImageBox, TalveNex", "EPScanner.Scanner, EPScanner" })
			{
				string s = Report(t);
				Assert.StartsWith(t + " \r\nLoading OK. \r\nFailed:\r\nSystem.ObjectDisposedException", s);
			}
		}

		[Fact]
		public void LoadsTheChart()
		{
			string s = Report("EPChart.Chart, EPChart");
			Assert.Contains("***Property count: 50\r\n", s);
			Assert.Contains("Event:PointSelected\r\nEvent:KeyPress\r\n***Method count: 4\r\n", s);
			Assert.EndsWith("No errors found", s);
		}
	}
}
