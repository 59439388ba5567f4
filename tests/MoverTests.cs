using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyvoLix;
using EPMover;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The Mover on a page moving a data table performer (or the page itself over the screen):
	/// properties through IProperties, Start and Stop through DO, the hit events as they fire.
	/// </summary>
	public class MoverTests : IDisposable
	{
		readonly EPForm page = new EPForm();
		readonly EPTable target = new EPTable();
		readonly Mover mover = new Mover();
		readonly List<int> fired = new List<int>();

		const int P_Performer = 1, P_Direction = 2, P_Speed = 3, P_Refresh = 4, P_AutoStart = 5, P_Stopped = 11, P_ObjectHit = 12;
		const int M_Start = 1, M_Stop = 2;
		const int E_HitObject = 100, E_HitRight = 103;
		const int TargetID = 7;

		public MoverTests()
		{
			clsAppGlobals.RunMode = true;
			clsAppGlobals.RequestFindPerformer = delegate (int pg, int id, bool create, bool show) { return id == TargetID ? (IPerformer)target : page; };
			target.Size = new Size(40, 30);
			page.Controls.Add(target);
			// a tool window, which the window manager leaves where it is put and as large as it is made
			page.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			page.StartPosition = FormStartPosition.Manual;
			page.Bounds = new Rectangle(100, 300, 400, 300);
			page.Show();
			Pump(200, () => false);
			for (int i = 0; i < mover.getEventCount(); i++)
			{
				IEvent ev = mover.getEventByIndex(i);
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(ev.ID); });
			}
		}
		public void Dispose()
		{
			mover.OnClosing();
			page.Close();
			clsAppGlobals.RequestFindPerformer = null;
			clsAppGlobals.FindPageByHandle = null;
		}
		object Get(int index)
		{
			return mover.getProperty(index, null);
		}
		/// <summary>
		/// Sets what moves and how, then loads the Mover as its page loads it.
		/// </summary>
		void Load(int performerID, double direction, double speed, long rate)
		{
			clsPerformer p = new clsPerformer();
			p.ControlID = performerID;
			mover.setProperty(P_Performer, null, p);
			mover.setProperty(P_Direction, null, direction);
			mover.setProperty(P_Speed, null, speed);
			mover.setProperty(P_Refresh, null, rate);
			mover.OnDeserialize();
			mover.OnDeserialize2();
		}
		static void Pump(int ms, Func<bool> done)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (w.ElapsedMilliseconds < ms && !done())
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
		}

		[Fact]
		public void StartMovesToTheEdgeAnotherControlIsHitStopStopsAndAutoStartStarts()
		{
			Size cs = page.ClientSize;
			target.Location = new Point(cs.Width - 100, 100);
			Load(TargetID, 0, 400, 20);
			ValroRelTests.Run(mover, M_Start);
			Assert.False((bool)Get(P_Stopped));
			Pump(3000, () => fired.Count > 0);
			Assert.Equal(new int[] { E_HitRight }, fired);
			Assert.True((bool)Get(P_Stopped));
			Assert.InRange(target.Right, cs.Width - 10, cs.Width - 1);

			Label wall = new Label();
			wall.Bounds = new Rectangle(target.Left - 60, 80, 10, 80);
			page.Controls.Add(wall);
			fired.Clear();
			mover.setProperty(P_Direction, null, 180);
			ValroRelTests.Run(mover, M_Start);
			Pump(3000, () => fired.Count > 0);
			Assert.Equal(new int[] { E_HitObject }, fired);
			Assert.Same(wall, Get(P_ObjectHit));
			Assert.True((bool)Get(P_Stopped));
			Assert.InRange(target.Left, wall.Right, wall.Right + 10);

			mover.setProperty(P_Direction, null, 90);
			ValroRelTests.Run(mover, M_Start);
			Pump(200, () => false);
			ValroRelTests.Run(mover, M_Stop);
			Assert.True((bool)Get(P_Stopped));
			Point stopped = target.Location;
			Assert.True(stopped.Y > 100);
			Pump(200, () => false);
			Assert.Equal(stopped, target.Location);

			mover.setProperty(P_AutoStart, null, true);
			mover.OnDeserialize2();
			Assert.False((bool)Get(P_Stopped));
		}

		[Fact]
		public void APageAsPerformerMovesOverTheScreenUpToAnotherPage()
		{
			EPForm other = new EPForm();
			try
			{
				clsAppGlobals.FindPageByHandle = frmMain.FindPageByHandle;
				other.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				other.StartPosition = FormStartPosition.Manual;
				other.Bounds = new Rectangle(page.Right + 40, 300, 120, 80);
				other.Show();
				Pump(300, () => false);
				int right0 = page.Right;
				Load(0, 0, 400, 20);
				ValroRelTests.Run(mover, M_Start);
				Pump(5000, () => fired.Count > 0);
				Assert.Equal(new int[] { E_HitObject }, fired);
				Assert.Same(other, Get(P_ObjectHit));
				// it stops where it meets the other page (the window manager may frame either a pixel off)
				Assert.InRange(page.Right, right0 + 1, other.Left + 3);
			}
			finally
			{
				other.Close();
			}
		}

		/// <summary>
		/// In the EP program: put on a page with a data table, saved, then the page run.
		/// </summary>
		[Fact]
		public void InTheProgramAutoStartMovesThePerformerWhenThePageRuns()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mover-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			FRMToolbox.Types.AddAssembly(typeof(Mover).Assembly);
			frmMain f = new frmMain();
			try
			{
				f.Show();
				f.OpenProject(Path.Combine(dir, "p.eprj"));
				int id = f.objPrj.NewPage("Page1");
				EPForm design = f.DesignPage(id);
				IPerformer table = EPProgramTests.Put(typeof(EPTable)), m = EPProgramTests.Put(typeof(Mover));
				clsPerformer p = new clsPerformer();
				p.PageID = id;
				p.ControlID = table.ID;
				m.setProperty(P_Performer, null, p);
				m.setProperty(P_Direction, null, 90);
				m.setProperty(P_Speed, null, 200);
				m.setProperty(P_AutoStart, null, true);
				f.SaveProject();

				EPForm run = f.RunPage(id);
				Control moved = (Control)run.FindComponentByID(table.ID);
				int top = moved.Top;
				Pump(2000, () => moved.Top > top + 20);
				Assert.True(moved.Top > top + 20);
				f.DesignPage(id);
			}
			finally
			{
				// the pages the program opened stay open after its main window in a test process
				foreach (Form page in new System.Collections.Generic.List<Form>(System.Linq.Enumerable.OfType<Form>(Application.OpenForms)))
					if (page is EPForm)
						page.Close();
				f.Close();
				f.Dispose();
				clsTask.OnExecuteTask = null;
				clsAppGlobals.OnNotifyInfo = null;
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void TicksFasterThanTheClockMoveOnlyAsFarAsTheTimePassed()
		{
			target.Location = new Point(10, 100);
			// 1000 px/s, a tick each millisecond: many ticks see no time passed
			Load(TargetID, 0, 1000, 1);
			Stopwatch w = Stopwatch.StartNew();
			ValroRelTests.Run(mover, M_Start);
			Pump(150, () => false);
			ValroRelTests.Run(mover, M_Stop);
			Assert.Empty(fired);
			Assert.InRange(target.Left - 10, 1, w.ElapsedMilliseconds + 20);
		}

		[Fact]
		public void ANearlyVerticalMoveKeepsItsRefreshRate()
		{
			Load(TargetID, 89, 100, 300);
			Assert.Equal(300L, Get(P_Refresh));
		}

		static readonly double[] toward = { 30, 120, 210, 300 };
		static readonly double[] bounced = { 150, 240, 330, 60 };
		static readonly int[] actionProp = { 8, 9, 6, 7 }, hitEvent = { 103, 104, 101, 102 }, outX = { 1, 0, -1, 0 }, outY = { 0, 1, 0, -1 };
		public static IEnumerable<object[]> Hits()
		{
			foreach (enmBounceType t in Enum.GetValues(typeof(enmBounceType)))
				for (int edge = 0; edge < 4; edge++)
					yield return new object[] { t, edge };
		}
		/// <summary>
		/// Each hit action at each edge (right, bottom, left, top), the control moving at a slant.
		/// </summary>
		[Theory]
		[MemberData(nameof(Hits))]
		public void EachHitActionAtEachEdge(enmBounceType type, int edge)
		{
			Size cs = page.ClientSize;
			Point[] at = { new Point(cs.Width - target.Width - 5, cs.Height / 2), new Point(cs.Width / 2, cs.Height - target.Height - 5), new Point(3, cs.Height / 2), new Point(cs.Width / 2, 3) };
			mover.setProperty(actionProp[edge], null, type);
			Load(TargetID, toward[edge], 400, 20);
			// a random direction is drawn anew at each hit
			for (int n = 0; n < (type == enmBounceType.Random ? 8 : 1); n++)
			{
				target.Location = at[edge];
				mover.setProperty(P_Direction, null, toward[edge]);
				fired.Clear();
				ValroRelTests.Run(mover, M_Start);
				Pump(3000, () => fired.Count > 0);
				bool stopped = (bool)Get(P_Stopped);
				ValroRelTests.Run(mover, M_Stop);
				Assert.Equal(hitEvent[edge], fired[0]);
				Assert.True(new Rectangle(Point.Empty, cs).Contains(target.Bounds), target.Bounds + " in " + cs);
				Assert.Equal(type == enmBounceType.Stop, stopped);
				double a = (double)Get(P_Direction);
				if (type == enmBounceType.None || type == enmBounceType.Stop)
					Assert.Equal(toward[edge], a);
				else if (type == enmBounceType.Reverse)
					Assert.Equal((toward[edge] + 180) % 360, a);
				else if (type == enmBounceType.Bounce)
					Assert.Equal(bounced[edge], a);
				else
					Assert.True(Math.Cos(a * Math.PI / 180) * outX[edge] + Math.Sin(a * Math.PI / 180) * outY[edge] < 0, "away from the edge: " + a);
			}
		}
	}
}
