/*
 * Each test builds a print watch with Watch, starts it, puts files into the printer's folder and
 * waits with Pump until fired events or properties show the job's progress; Dispose then removes
 * the temporary spool root. The handlers record event IDs as they fire, and the tests check
 * membership and counts, since the watcher reports on its own ticks rather than during the call
 * that starts it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CyvoLix;
using DralaRex;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The print watch on a page of the EP program, the page run, with the stand-in spooler
	/// (stubs/PrnMan): a printer is a folder below $PRNMAN_SPOOL, a file put into it a print job.
	/// </summary>
	public class DralaRexTests : ProgramTest
	{
		/// <summary>
		/// A unique folder per test instance, so tests never see one another's printers or jobs.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "prnman-" + Guid.NewGuid().ToString("N"));

		const int P_Printer = 1, P_Status = 4, P_Enabled = 5, P_PageSum = 6, P_JobCount = 7, P_JobID = 10, P_JobStatus = 11,
			P_JobUser = 12, P_JobDoc = 13, P_JobPrinted = 14, P_JobPages = 15, P_PortName = 17;
		const int M_Start = 2, M_Stop = 3, M_Delete = 4, M_DeleteAll = 5, M_GetAttrs = 7, M_SetPort = 8;

		public DralaRexTests()
			: base(typeof(PrintWatch))
		{
			// Set in the constructor, before Watch creates any watch or printer folder.
			Environment.SetEnvironmentVariable("PRNMAN_SPOOL", root);
			Environment.SetEnvironmentVariable("PRNMAN_TICK_MS", "100");
		}
		public override void Dispose()
		{
			// closing the run page stops its watch
			base.Dispose();
			// Deleted only after base.Dispose has closed the run page.
			if (Directory.Exists(root))
				Directory.Delete(root, true);
		}

		/// <summary>
		/// A print watch of the printer put on a new page, the page run: the running page's watch.
		/// </summary>
		PrintWatch Watch(string printer, List<int> fired)
		{
			Directory.CreateDirectory(Path.Combine(root, printer));
			EPForm page = NewPage();
			IPerformer designed = Put(typeof(PrintWatch));
			PrinterName p = new PrinterName();
			p.sPrinterName = printer;
			designed.setProperty(P_Printer, null, p);
			// The events and properties used are those of the running copy, found by the designed
			// watch's ID; handlers plugged on the designed one would not fire.
			PrintWatch w = (PrintWatch)f.RunPage(((Iepid)page).ID).FindComponentByID(designed.ID);
			for (int i = 0; i < w.getEventCount(); i++)
			{
				IEvent ev = w.getEventByIndex(i);
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(ev.ID); });
			}
			return w;
		}
		static void Pump(Func<bool> done)
		{
			// Polls for at most 15 seconds while handling window messages, then asserts, so a
			// timeout fails the test instead of hanging it.
			DateTime end = DateTime.Now.AddSeconds(15);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(done());
		}
		static object Get(IPerformer p, int index)
		{
			return p.getProperty(index, null);
		}

		[Fact]
		public void MonitorReportsAJobAsItPrintsAndKeepsItsPagesWhenDone()
		{
			List<int> fired = new List<int>();
			PrintWatch w = Watch("P1", fired);
			ValroRelTests.Run(w, M_Start);
			Assert.Equal("", Status);
			Assert.True((bool)Get(w, P_Enabled));
			// The two form feeds split the text into three pages, hence JobPrinted 3.
			File.WriteAllText(Path.Combine(root, "P1", "report.txt"), "one\ftwo\fthree");

			Pump(() => fired.Contains(105));
			foreach (int id in new[] { 100, 102, 104, 106, 107, 108, 109, 110 })
				Assert.Contains(id, fired);
			Assert.Equal(Environment.UserName, Get(w, P_JobUser));
			Assert.Equal("report.txt", Get(w, P_JobDoc));
			Assert.Equal(3, Get(w, P_JobPrinted));

			// the finished job leaves the list on a later tick of the watcher; its pages stay counted
			Pump(() => (int)Get(w, P_JobCount) == 0);
			Assert.Equal(3, Get(w, P_PageSum));
			Assert.Equal((enumPrintStatus)0, Get(w, P_Status));
			ValroRelTests.Run(w, M_Stop);
			Assert.False((bool)Get(w, P_Enabled));
			Pump(() => fired.Contains(103));
		}

		[Fact]
		public void GetJobAttributesRefreshesAndDeleteRemovesJobs()
		{
			List<int> fired = new List<int>();
			PrintWatch w = Watch("P2", fired);
			ValroRelTests.Run(w, M_Start);
			string big = Path.Combine(root, "P2", "big.txt");
			File.WriteAllText(big, new string('\f', 100));
			Pump(() => Get(w, P_JobStatus).Equals("Printing"));

			// Lets the 101-page job print further, so the refreshed count can be compared with the
			// one read before.
			Thread.Sleep(500);
			int before = (int)Get(w, P_JobPrinted);
			ValroRelTests.Run(w, M_GetAttrs);
			Assert.True((int)Get(w, P_JobPrinted) > before);

			ValroRelTests.Run(w, M_Delete);
			Assert.False(File.Exists(big));
			Assert.Equal(0, Get(w, P_JobID));

			File.WriteAllText(Path.Combine(root, "P2", "a.txt"), "a");
			File.WriteAllText(Path.Combine(root, "P2", "b.txt"), "b");
			// Three 104 events: the deleted big job's and one each for a and b.
			Pump(() => fired.FindAll(id => id == 104).Count == 3);
			ValroRelTests.Run(w, M_DeleteAll);
			Assert.Equal(0, Get(w, P_JobCount));
			Assert.Empty(Directory.GetFiles(Path.Combine(root, "P2")));
		}

		[Fact]
		public void ChangingThePrinterMovesTheMonitorAndSetPortRedirectsIt()
		{
			List<int> fired = new List<int>();
			PrintWatch w = Watch("PA", fired);
			Directory.CreateDirectory(Path.Combine(root, "PB"));
			ValroRelTests.Run(w, M_Start);
			PrinterName p = new PrinterName();
			p.sPrinterName = "PB";
			// Changing the printer of a started watch leaves it enabled.
			w.setProperty(P_Printer, null, p);
			Assert.True((bool)Get(w, P_Enabled));
			File.WriteAllText(Path.Combine(root, "PB", "on-b.txt"), "b");
			Pump(() => "on-b.txt".Equals(Get(w, P_JobDoc)));

			string file = Path.Combine(root, "out.prn");
			ValroRelTests.Run(w, M_SetPort, file, true);
			Assert.Equal(file, Get(w, P_PortName));
			ValroRelTests.Run(w, M_SetPort, "LPT2:", true);
			// The port is read back from the printer itself as well as from the watch.
			PRNADMINLib.PrinterClass prn = new PRNADMINLib.PrinterClass();
			new PRNADMINLib.PrintMasterClass().PrinterGet("", "PB", prn);
			Assert.Equal("LPT2:", prn.PortName);
			Assert.Equal("LPT2:", Get(w, P_PortName));
		}
	}
}
