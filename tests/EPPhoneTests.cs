using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyvoLix;
using EPPhone;
using Microsoft.Win32;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The phone dialer on a page of the program, dialing through a serial line: a pseudo-terminal
	/// pair made by socat, COM7 pointed at one end (registry section SerialPorts), and at the other
	/// a plain modem that echoes what it gets, answers ATDT with the reply the test gives and other
	/// commands with OK, and prints each command.
	/// </summary>
	public class EPPhoneTests : ProgramTest
	{
		const string Modem = @"
import os, sys
fd = os.open(sys.argv[1], os.O_RDWR | os.O_NOCTTY)
buf = b''
while True:
    b = os.read(fd, 64)
    os.write(fd, b)
    buf += b
    while b'\r' in buf:
        line, buf = buf.split(b'\r', 1)
        print(line.decode(), flush=True)
        os.write(fd, b'\r\n' + (sys.argv[2].encode() if line.startswith(b'ATDT') else b'OK') + b'\r\n')
";
		const int P_Settings = 1, P_Country = 2, P_Area = 3, P_Number = 4, P_Wait = 5;
		const int M_Dial = 1;

		EPForm page;
		readonly List<Process> procs = new List<Process>();
		readonly List<string> commands = new List<string>();
		readonly EPAppReg ports = new EPAppReg("SerialPorts");

		public EPPhoneTests()
			: base(typeof(PhoneDialer))
		{
		}
		public override void Dispose()
		{
			foreach (Process p in procs)
			{
				try
				{
					p.Kill();
				}
				catch (Exception) when (p.HasExited)
				{
					// it ended on its own
				}
				p.WaitForExit();
			}
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(EPAppReg.KEY_Base + "\\SerialPorts", true))
				if (k != null)
					k.DeleteValue("COM7", false);
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(EPAppReg.KEY_Base, true))
				k.DeleteSubKeyTree("PortSettings", false);
			base.Dispose();
		}

		Process Start(string file, string args, bool output)
		{
			ProcessStartInfo psi = new ProcessStartInfo(file, args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = output;
			Process p = Process.Start(psi);
			procs.Add(p);
			return p;
		}
		/// <summary>
		/// The line and the modem answering ATDT with reply; COM7 is the line.
		/// </summary>
		void Line(string reply)
		{
			string line = Path.Combine(dir, "line"), modem = Path.Combine(dir, "modem");
			Start("socat", "pty,raw,echo=0,link=" + modem + " pty,raw,echo=0,link=" + line, false);
			for (int i = 0; i < 100 && !(File.Exists(line) && File.Exists(modem)); i++)
				Thread.Sleep(50);
			File.WriteAllText(Path.Combine(dir, "modem.py"), Modem);
			Process m = Start("/usr/bin/python3", Path.Combine(dir, "modem.py") + " " + modem + " \"" + reply + "\"", true);
			m.OutputDataReceived += delegate (object s, DataReceivedEventArgs e) { if (e.Data != null) lock (commands) commands.Add(e.Data); };
			m.BeginOutputReadLine();
			ports.SetRegValue("COM7", line);
		}
		/// <summary>
		/// A dialer put on a new page with its settings and number.
		/// </summary>
		IPerformer PutDialer(string country, string area, string number)
		{
			page = NewPage();
			IPerformer p = Put(typeof(PhoneDialer));
			EPPortSettings s = new EPPortSettings();
			s.port = 7;
			s.countryCode = "1";
			s.areaCode = "212";
			p.setProperty(P_Settings, null, s);
			p.setProperty(P_Country, null, country);
			p.setProperty(P_Area, null, area);
			p.setProperty(P_Number, null, number);
			return p;
		}
		/// <summary>
		/// A dialer put on a new page, the page run: the dialer of the running page.
		/// </summary>
		PhoneDialer NewDialer(string country, string area, string number)
		{
			IPerformer p = PutDialer(country, area, number);
			return (PhoneDialer)f.RunPage(((Iepid)page).ID).FindComponentByID(p.ID);
		}
		static List<int> Fired(IPerformer p)
		{
			List<int> ids = new List<int>();
			IEvent ev = p.getEventByIndex(0);
			ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { ids.Add(ev.ID); });
			return ids;
		}
		bool WaitFor(Func<bool> done, int ms)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (!done() && w.ElapsedMilliseconds < ms)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return done();
		}
		string[] Commands()
		{
			lock (commands)
				return commands.ToArray();
		}

		[Fact]
		public void DialSendsTheNumberWithItsPrefixesFiresPickPhoneAndHangsUpAfterWaitTime()
		{
			Line("CONNECT 9600");
			PhoneDialer d = NewDialer("44", "20", "5551234");
			List<int> fired = Fired(d);
			((IPerformer)d).setProperty(P_Wait, null, 0);
			Stopwatch w = Stopwatch.StartNew();
			ValroRelTests.Run(d, M_Dial);
			Assert.Equal(new[] { 200 }, fired);
			Assert.Equal("", Status);
			// the modem's output is read on a thread of its own
			Assert.True(WaitFor(() => Commands().Length > 0, 5000));
			Assert.Equal(new[] { "ATDT01144205551234" }, Commands());
			// WaitTime 0 is raised to 10 s; the hang-up is handed to the page's thread
			Assert.True(WaitFor(() => Commands().Length == 2, 15000));
			Assert.Equal("ATH0", Commands()[1]);
			Assert.InRange(w.ElapsedMilliseconds, 9500, 15000);
		}

		[Fact]
		public void ABusyLineIsNoAnswerAndHangsUpAtOnce()
		{
			Line("BUSY");
			PhoneDialer d = NewDialer("1", "415", "5551234");
			List<int> fired = Fired(d);
			ValroRelTests.Run(d, M_Dial);
			Assert.Empty(fired);
			Assert.Equal("BUSY", Status);
			Assert.True(WaitFor(() => Commands().Length == 2, 5000));
			Assert.Equal(new[] { "ATDT14155551234", "ATH0" }, Commands());
		}

		[Fact]
		public void NoDeviceIsReported()
		{
			ports.SetRegValue("COM7", Path.Combine(dir, "none"));
			ValroRelTests.Run(NewDialer("1", "212", "5551234"), M_Dial);
			Assert.Equal("Cannot open serial port", Status);
		}

		[Fact]
		public void SettingsDialogKeepsThePortSettingsOnThisComputerAndInTheProject()
		{
			IPerformer p = PutDialer("1", "212", "5551234");
			System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
			user.Interval = 100;
			List<string> shown = new List<string>();
			user.Tick += delegate
			{
				foreach (Form x in Application.OpenForms)
				{
					dlgPropPort dlg = x as dlgPropPort;
					if (dlg == null)
						continue;
					user.Stop();
					foreach (string name in new[] { "numPort", "cbRate", "txtCountry" })
						shown.Add(((Control)typeof(dlgPropPort).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Text);
					((NumericUpDown)typeof(dlgPropPort).GetField("numPort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Value = 3;
					((ComboBox)typeof(dlgPropPort).GetField("cbRate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Text = "19200";
					((Button)dlg.AcceptButton).PerformClick();
					break;
				}
			};
			user.Start();
			object v = null;
			Assert.True(p.GetDescObject(P_Settings).showSelectionDialog(page, ref v));
			user.Dispose();
			// nothing saved on this computer yet: the dialog starts from the settings in hand
			Assert.Equal(new[] { "7", "9600", "1" }, shown);
			EPPortSettings s = (EPPortSettings)v;
			Assert.Equal(3, s.port);
			Assert.Equal(19200, s.rate);
			EPPortSettings saved = new EPPortSettings();
			saved.LoadSettings();
			Assert.Equal(3, saved.port);
			Assert.Equal("212", saved.areaCode);

			p.setProperty(P_Settings, null, s);
			Click(f.Menu, "&Save project");
			f.CloseProject();
			f.OpenProject(Path.Combine(dir, "p.eprj"));
			EPPortSettings loaded = (EPPortSettings)f.GetPage(((Iepid)page).ID).FindComponentByID(p.ID).getProperty(P_Settings, null);
			Assert.Equal(3, loaded.port);
			Assert.Equal(19200, loaded.rate);
			Assert.Equal("212", loaded.areaCode);
		}
	}
}
