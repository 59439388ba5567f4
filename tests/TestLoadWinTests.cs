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
	public class TestLoadWinTests
	{
		internal static string Report(string typeName)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestLoadWin.exe");
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + typeName + "\"");
			psi.UseShellExecute = false;
			using (Process p = Process.Start(psi))
			{
				Assert.True(p.WaitForExit(60000));
			}
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\Ixnorel\\Limnor"))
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
		public void UnknownTypeGivesCannotLocate()
		{
			string s = Report("ValroRel.NoSuchType, ValroRel");
			Assert.Equal("ValroRel.NoSuchType, ValroRel \r\nCannot locate the DLL file or dependent files", s);
		}
	}
}
