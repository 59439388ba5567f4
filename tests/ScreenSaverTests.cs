using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrinoZa;
using CyvoLix;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The kiosk screen saver in the EP program: page A holds it, page B is scheduled for today
	/// (in the schedule dialog), A and C run. Mouse moves are real pointer moves on the display,
	/// which the ss.dll stand-in passes to the watcher.
	/// </summary>
	public class ScreenSaverTests : ProgramTest
	{
		const int IDM_Enable = 1, IDM_Disable = 2, IDM_Test = 3;
		readonly int day = (int)DateTime.Now.DayOfWeek;
		int idA, idB;
		EPForm runA, runC;
		static int moves;
		readonly Point pointer = Cursor.Position;

		public ScreenSaverTests()
			: base(typeof(ScreenSaver))
		{
		}
		public override void Dispose()
		{
			// the pointer goes back: windows made later under it would get its moves
			Cursor.Position = pointer;
			base.Dispose();
		}
		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}
		/// <summary>
		/// Designs the pages, edits the schedule in its dialog (today: B, wait 1 minute), saves, then
		/// runs C and A and gives the screen saver running on A.
		/// </summary>
		ScreenSaver Start(bool closeAll, bool enabled)
		{
			idA = ((Iepid)NewPage()).ID;
			IPerformer ss = Put(typeof(ScreenSaver));
			idB = ((Iepid)NewPage()).ID;
			int idC = ((Iepid)NewPage()).ID;
			ss.setProperty(ScreenSaver.ID_Unload, null, closeAll);
			ss.setProperty(ScreenSaver.ID_Enabled, null, enabled);
			dlgKioskScreenSaver d = new dlgKioskScreenSaver();
			d.LoadData((KioskScreenSaver)ss.getProperty(ScreenSaver.ID_ScreenSaver, null));
			d.Show();
			for (int j = 0; j < 48; j++)
				Child<DataGridView>(d)[day, j].Value = idB.ToString();
			Child<NumericUpDown>(d).Value = 1;
			d.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
			d.Close();
			ss.setProperty(ScreenSaver.ID_ScreenSaver, null, d.objRet);
			f.SaveProject();
			runC = f.RunPage(idC);
			runA = f.RunPage(idA);
			return (ScreenSaver)runA.FindComponentByID(ss.ID);
		}
		static List<int> Fired(IPerformer p)
		{
			List<int> ids = new List<int>();
			for (int i = 0; i < p.getEventCount(); i++)
			{
				IEvent ev = p.getEventByIndex(i);
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { ids.Add(ev.ID); });
			}
			return ids;
		}
		static bool Loaded(IPerformer ss)
		{
			return (bool)ss.getProperty(ScreenSaver.ID_Loaded, null);
		}
		/// <summary>
		/// Answers the screen saver's question with its OK button once it shows.
		/// </summary>
		static void Confirm(Action seen = null)
		{
			Timer t = new Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				dlgAskKSS d = Application.OpenForms.OfType<dlgAskKSS>().FirstOrDefault(x => x.Visible);
				if (d == null)
					return;
				t.Dispose();
				if (seen != null)
					seen();
				((Button)d.AcceptButton).PerformClick();
			};
			t.Start();
		}
		static bool Until(Func<bool> cond, int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (!cond() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return cond();
		}
		static void MoveMouse()
		{
			moves++;
			Cursor.Position = new Point(100 + (moves % 20) * 10, 100);
		}

		[Fact]
		public void TestStartsTheSaverOnThePageScheduledNow()
		{
			ScreenSaver ss = Start(true, true);
			List<int> fired = Fired(ss);
			bool veto = true;
			ss.getEventByID(ScreenSaver.IDE_BeforeEnterSS).getBaseEvent().Plug(delegate { ss.setProperty(ScreenSaver.ID_CancelLoad, null, veto); });
			Confirm();
			ValroRelTests.Run(ss, IDM_Test);
			Assert.Equal(new[] { 101 }, fired);
			Assert.False(Loaded(ss));
			Assert.True(runC.Visible);

			veto = false;
			Confirm();
			ValroRelTests.Run(ss, IDM_Test);
			Assert.Equal(new[] { 101, 101, 102 }, fired);
			Assert.True(Loaded(ss));
			Assert.True(runC.IsDisposed);
			// the page of the screen saver itself is only hidden
			Assert.False(runA.Visible || runA.IsDisposed);
			Assert.True(f.GetPage(idB).Visible);
		}

		[Fact]
		public void MouseMoveEndsTheSaverAndShowsThePagesAgain()
		{
			ScreenSaver ss = Start(false, true);
			Confirm();
			ValroRelTests.Run(ss, IDM_Test);
			EPForm b = f.GetPage(idB);
			Assert.True(b.Visible && !runC.Visible);
			List<int> fired = Fired(ss);
			bool veto = true;
			ss.getEventByID(ScreenSaver.IDE_BeforeExitSS).getBaseEvent().Plug(delegate { ss.setProperty(ScreenSaver.ID_CancelUnload, null, veto); });
			MoveMouse();
			Assert.True(Until(() => fired.Count > 0, 3000));
			Assert.True(Loaded(ss) && b.Visible);

			veto = false;
			MoveMouse();
			Assert.True(Until(() => !Loaded(ss), 3000));
			Assert.Equal(new[] { 103, 103, 104 }, fired);
			Assert.True(b.IsDisposed);
			Assert.True(runA.Visible && runC.Visible);
		}

		[Fact]
		public void EnableAsksAfterWaitTimeAndDisableStopsWatching()
		{
			ScreenSaver ss = Start(false, false);
			// the schedule edited in the dialog came back with the project
			Assert.Equal(idB, ((KioskScreenSaver)ss.getProperty(ScreenSaver.ID_ScreenSaver, null)).GetPageID(day, 47));
			Assert.Equal(1, ss.getProperty(ScreenSaver.ID_WaitTime, null));
			// one minute is 20 ticks of the watcher: a tick is made 10 ms here
			((Timer)Field(Field(Field(ss, "watcher"), "frm"), "timer1")).Interval = 10;
			ValroRelTests.Run(ss, IDM_Enable);
			// the watcher of the design page's screen saver, shut down, is collected
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Assert.True((bool)ss.getProperty(ScreenSaver.ID_Enabled, null));
			bool asked = false;
			Confirm(() => asked = true);
			Assert.True(Until(() => Loaded(ss), 5000));
			Assert.True(asked && f.GetPage(idB).Visible);

			ValroRelTests.Run(ss, IDM_Disable);
			Assert.False((bool)ss.getProperty(ScreenSaver.ID_Enabled, null));
			MoveMouse();
			Until(() => false, 600);
			Assert.True(Loaded(ss));
			// loaded for design again, the screen saver has no changes to save
			Assert.False(f.DesignPage(idA).FindComponentByID(ss.ID).Changed);
		}
	}
}
