using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CyvoLix;
using EPMover;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The Mover on a page of the EP program moving a data table performer (or the page itself over
	/// the screen): properties through IProperties, the page run, Start and Stop through DO, the hit
	/// events as they fire.
	/// </summary>
	public class MoverTests : ProgramTest
	{
		readonly int pageID;
		readonly List<int> fired = new List<int>();
		EPForm page;
		IPerformer mover;
		Control target;

		const int P_Performer = 1, P_Direction = 2, P_Speed = 3, P_Refresh = 4, P_AutoStart = 5, P_Stopped = 11, P_ObjectHit = 12;
		const int M_Start = 1, M_Stop = 2;
		const int E_HitObject = 100, E_HitRight = 103;
		const int T_Width = 3, T_Height = 4;

		/// <summary>
		/// A page with a data table of 40 x 30 and a Mover, being designed.
		/// </summary>
		public MoverTests()
			: base(typeof(Mover))
		{
			page = NewPage();
			pageID = ((Iepid)page).ID;
			// a tool window, which the window manager leaves where it is put and as large as it is made
			Place(page, FormBorderStyle.FixedToolWindow, 100, 300, 400, 280);
			target = (Control)Put(typeof(EPTable));
			((IPerformer)target).setProperty(T_Width, null, 40);
			((IPerformer)target).setProperty(T_Height, null, 30);
			mover = Put(typeof(Mover));
		}
		static void Place(EPForm page, FormBorderStyle border, int left, int top, int width, int height)
		{
			IProperties p = page;
			p.setProperty(EPForm.ID_Border, null, border);
			p.setProperty(EPForm.ID_Left, null, left);
			p.setProperty(EPForm.ID_Top, null, top);
			p.setProperty(EPForm.ID_Width, null, width);
			p.setProperty(EPForm.ID_Height, null, height);
		}
		object Get(int index)
		{
			return mover.getProperty(index, null);
		}
		/// <summary>
		/// Picks what moves (the page or the table) in the property window, sets how, then runs the
		/// page: from then on the page, the Mover and the table are those of the running page.
		/// </summary>
		void Load(IPerformer performer, double direction, double speed, long rate)
		{
			PropertyDialog<dlgPropSelect>(mover, P_Performer, d => Pick(d, performer.InstanceName));
			mover.setProperty(P_Direction, null, direction);
			mover.setProperty(P_Speed, null, speed);
			mover.setProperty(P_Refresh, null, rate);
			page = f.RunPage(pageID);
			mover = page.FindComponentByID(mover.ID);
			target = (Control)page.FindComponentByID(((IPerformer)target).ID);
			Pump(200, () => false);
			for (int i = 0; i < mover.getEventCount(); i++)
			{
				IEvent ev = mover.getEventByIndex(i);
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(ev.ID); });
			}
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
		public void StartMovesToTheEdgeAnotherControlIsHitAndStopStops()
		{
			Load((IPerformer)target, 0, 400, 20);
			Size cs = page.ClientSize;
			target.Location = new Point(cs.Width - 100, 100);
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
		}

		[Fact]
		public void APageAsPerformerMovesOverTheScreenUpToAnotherPage()
		{
			int id = ((Iepid)NewPage()).ID;
			Place(clsAppGlobals.frmActive, FormBorderStyle.FixedToolWindow, 0, 300, 120, 60);
			Load(page, 0, 400, 20);
			EPForm other = f.RunPage(id);
			other.Left = page.Right + 40;
			Pump(300, () => false);
			int right0 = page.Right;
			ValroRelTests.Run(mover, M_Start);
			Pump(5000, () => fired.Count > 0);
			Assert.Equal(new int[] { E_HitObject }, fired);
			Assert.Same(other, Get(P_ObjectHit));
			// it stops where it meets the other page (the window manager may frame either a pixel off)
			Assert.InRange(page.Right, right0 + 1, other.Left + 3);
		}

		[Fact]
		public void AutoStartMovesThePerformerWhenThePageRuns()
		{
			int top = target.Top;
			mover.setProperty(P_AutoStart, null, true);
			Load((IPerformer)target, 90, 200, 300);
			Pump(2000, () => target.Top > top + 20);
			Assert.True(target.Top > top + 20);
		}

		[Fact]
		public void TicksFasterThanTheClockMoveOnlyAsFarAsTheTimePassed()
		{
			// 1000 px/s, a tick each millisecond: many ticks see no time passed
			Load((IPerformer)target, 0, 1000, 1);
			target.Location = new Point(10, 100);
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
			Load((IPerformer)target, 89, 100, 300);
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
			mover.setProperty(actionProp[edge], null, type);
			Load((IPerformer)target, toward[edge], 400, 20);
			Size cs = page.ClientSize;
			Point[] at = { new Point(cs.Width - target.Width - 5, cs.Height / 2), new Point(cs.Width / 2, cs.Height - target.Height - 5), new Point(3, cs.Height / 2), new Point(cs.Width / 2, 3) };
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
