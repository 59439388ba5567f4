/*
 * Puts the Flash and Authorware performers on an EPForm in run mode and drives them through
 * setProperty, ValroRelTests.Run and their design-mode hooks. Handlers plugged by event ID record
 * what fires. Each test instance has its own temporary directory for generated movie and lesson
 * files, and Dispose deletes it after closing the page. Pump processes window messages until a
 * condition holds or time runs out, so playback driven by messages can fire its events. Raise
 * calls Control's protected On* methods by reflection to stand in for mouse input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyvoLix;
using EPAuthorware;
using EPFlash;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The Flash and Authorware player performers on a page, on the stand-ins of their ActiveX
	/// players: properties through IProperties, methods through DO, events as they fire.
	/// </summary>
	public class PlayersTests : IDisposable
	{
		/// <summary>
		/// The GUID name keeps each test instance's files apart.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "players-" + Guid.NewGuid().ToString("N"));
		readonly EPForm page = new EPForm();

		public PlayersTests()
		{
			Directory.CreateDirectory(dir);
			clsAppGlobals.RunMode = true;
		}
		public void Dispose()
		{
			page.Close();
			page.Dispose();
			Directory.Delete(dir, true);
		}

		const int F_Filename = 8, F_Loop = 11, F_PlayPercent = 13, F_ReadyState = 14, F_CurFrame = 15;
		const int F_Move = 1, F_Play = 5, F_LoadMovie = 9, F_BringUp = 12;
		const int A_SRC = 8, A_DockType = 9, A_PlayState = 10, A_BringUp = 2;

		/// <summary>
		/// An uncompressed SWF of the given frames at the given rate: header, empty frame
		/// rectangle, rate, count and the End tag.
		/// </summary>
		string Swf(int frames, int fps)
		{
			// The name is fixed, so each call overwrites the previous movie.
			string f = Path.Combine(dir, "m.swf");
			File.WriteAllBytes(f, new byte[] { (byte)'F', (byte)'W', (byte)'S', 6, 15, 0, 0, 0, 0, 0, (byte)fps, (byte)frames, 0, 0, 0 });
			return f;
		}
		T OnPage<T>(T p) where T : Control, IPerformer
		{
			page.Controls.Add(p);
			// A second control on the page, besides the performer, when z-order is checked.
			page.Controls.Add(new Button());
			page.Show();
			p.setDefault();
			return p;
		}
		static List<int> Fired(IPerformer p, params int[] ids)
		{
			List<int> fired = new List<int>();
			foreach (int id in ids)
			{
				// Each handler records its own ID.
				int n = id;
				p.getEventByID(id).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(n); });
			}
			return fired;
		}
		static void Pump(int ms, Func<bool> done)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (w.ElapsedMilliseconds < ms && !done())
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}
		static void Raise(Control c, string on, EventArgs e)
		{
			// Reaches the protected On* method by name, which raises the matching public event as
			// real input would.
			typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}

		[Fact]
		public void FlashLoadsAMovieAndPassesOnItsEvents()
		{
			clsEPFlash f = OnPage(new clsEPFlash());
			IPerformer p = f;
			List<int> fired = Fired(f, 100, 101, 102, 103);
			ValroRelTests.Run(p, F_LoadMovie, Swf(10, 20));
			// Loading fires 102, 103, 102 in that order, and ReadyState and PlayPercent already
			// read 4 and 100 when Run returns.
			Assert.Equal(new List<int> { 102, 103, 102 }, fired);
			Assert.Equal(4, p.getProperty(F_ReadyState, null));
			Assert.Equal(100, p.getProperty(F_PlayPercent, null));
			Raise(f.axShockwaveFlash1, "OnMouseEnter", EventArgs.Empty);
			Raise(f.axShockwaveFlash1, "OnMouseLeave", EventArgs.Empty);
			// Mouse enter and leave on the player map to events 100 and 101.
			Assert.Equal(new List<int> { 102, 103, 102, 100, 101 }, fired);

			ValroRelTests.Run(p, F_Move, new Point(30, 40));
			Assert.Equal(new Point(30, 40), f.Location);
			ValroRelTests.Run(p, F_BringUp);
			// After BringUp the performer is at child index 0, the front of the z-order.
			Assert.Equal(0, page.Controls.GetChildIndex(f));
		}

		[Fact]
		public void FlashFinishesAtTheLastFrameAndWithLoopPlaysOn()
		{
			clsEPFlash f = OnPage(new clsEPFlash());
			IPerformer p = f;
			List<int> fired = Fired(f, 104);
			// Loop is turned off before Filename is set, because setting Filename starts playback.
			// Ten frames at 20 fps take about half a second, well within the 3 s pump. Finishing
			// fires 104 with the current frame at 9, the last of 10 counted from 0.
			p.setProperty(F_Loop, null, false);
			p.setProperty(F_Filename, null, Swf(10, 20));
			Pump(3000, () => fired.Count > 0);
			Assert.Equal(new List<int> { 104 }, fired);
			Assert.Equal(9, p.getProperty(F_CurFrame, null));

			// Looping for 1.3 s, over twice the movie's length, keeps it playing without firing
			// 104 again.
			p.setProperty(F_Loop, null, true);
			ValroRelTests.Run(p, F_Play);
			Pump(1300, () => false);
			Assert.True(f.axShockwaveFlash1.Playing);
			Assert.Single(fired);
		}

		[Fact]
		public void AuthorwareLoadsItsSrcFiresPlayStateChangeAndDocks()
		{
			EPAuthorwarePlayer a = OnPage(new EPAuthorwarePlayer());
			List<int> states = new List<int>();
			// The handler reads PlayState at each event 100. Setting SRC yields state 1, then 4.
			a.getEventByID(100).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { states.Add((int)a.getProperty(A_PlayState, null)); });
			string src = Path.Combine(dir, "lesson.aam");
			File.WriteAllText(src, "aam");
			a.setProperty(A_SRC, null, src);
			Assert.Equal(new List<int> { 1, 4 }, states);
			// The player control is the performer's first child.
			Control player = a.Controls[0];
			Assert.Equal(src, ((AxAWSWAXLib.AxAuthorwareShockwaveControl)player).SRC);

			a.setProperty(A_DockType, null, DockStyle.Left);
			Assert.Equal(DockStyle.Left, player.Dock);
			ValroRelTests.Run(a, A_BringUp);
			Assert.Equal(0, page.Controls.GetChildIndex(a));
		}

		[Fact]
		public void InDesignModeBothShowAnOverlayThatFollowsThemAndTakesTheMouse()
		{
			clsEPFlash f = OnPage(new clsEPFlash());
			EPAuthorwarePlayer a = OnPage(new EPAuthorwarePlayer());
			a.Location = new Point(200, 10);
			foreach (IPerformer p in new IPerformer[] { f, a })
			{
				Control c = (Control)p;
				List<int> fired = Fired(p, 0);
				// False switches to design mode and shows the overlay. OnMoveSize realigns it
				// after the move, using the same bounds as a child or screen bounds as a top-level
				// window. A left click on it fires event 0. Switching back with true removes the
				// overlay and leaves the control visible.
				p.OnModeChange(false);
				IEPDesign d = (IEPDesign)p;
				Assert.True(d.desiner.Visible);
				c.Location = new Point(c.Left + 20, 30);
				d.OnMoveSize();
				Rectangle r = d.desiner.Parent == null ? page.RectangleToScreen(c.Bounds) : c.Bounds;
				Assert.Equal(r, d.desiner.Bounds);
				Raise(d.desiner, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				Assert.Equal(new List<int> { 0 }, fired);
				p.OnModeChange(true);
				Assert.Null(d.desiner);
				Assert.True(c.Visible);
			}
		}
	}
}
