/*
 * Checks the media player performer on a run page. The constructor puts one player on a new page,
 * runs the page and keeps the run copy of both the page and the player. Small WAV, AVI and MIDI
 * files are written into dir and opened through the Open method. While the player plays, Pump runs
 * the message loop. Position and duration are read as doubles in seconds. Events 200 and 201 are
 * hooked to record the finish and the error messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyvoLix;
using EPQuartz;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The media player performer on a page of the EP program, run (the page loads it as the
	/// program loads it), on the stand-in of DirectShow's filter graph.
	/// </summary>
	public class EPQuartzTests : ProgramTest
	{
		/// <summary>
		/// page and q are the run page and its player, not the design ones.
		/// </summary>
		readonly EPForm page;
		readonly IPerformer q;

		public EPQuartzTests()
			: base(typeof(clsEPQuartz))
		{
			int id = ((Iepid)NewPage()).ID;
			int qid = Put(typeof(clsEPQuartz)).ID;
			page = f.RunPage(id);
			// The run page holds a different instance, found by the same ID as the design player.
			q = page.FindComponentByID(qid);
		}

		const int P_VideoWin = 2, P_Allign = 3, P_ManualPos = 4, P_UseManPos = 5, P_ManualSize = 6, P_UseManSize = 7, P_Duration = 8, P_CurPos = 9, P_AutoPlay = 10, P_Loop = 11;
		const int M_Open = 1, M_Play = 2, M_Stop = 3, M_Next = 4, M_Back = 5, M_Pause = 6, M_Begin = 7, M_End = 8;

		string File(string name, byte[] b)
		{
			string f = Path.Combine(dir, name);
			System.IO.File.WriteAllBytes(f, b);
			return f;
		}
		/// <summary>
		/// A PCM WAV of silence, 8000 bytes a second.
		/// </summary>
		string Wav(double seconds)
		{
			// This is the number of silent data bytes, cut down to a whole number: 0.4 s gives
			// 3200 and 5 s gives 40000.
			int n = (int)(seconds * 8000);
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write("RIFF".ToCharArray()); w.Write(36 + n); w.Write("WAVEfmt ".ToCharArray()); w.Write(16);
			w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
			w.Write("data".ToCharArray()); w.Write(n); w.Write(new byte[n]);
			return File("a.wav", m.ToArray());
		}
		/// <summary>
		/// The headers of an AVI: 50 frames of 40 ms (2 s) at 160 x 120.
		/// </summary>
		string Avi()
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write("RIFF".ToCharArray()); w.Write(80); w.Write("AVI LIST".ToCharArray()); w.Write(68); w.Write("hdrlavih".ToCharArray()); w.Write(56);
			foreach (int v in new int[] { 40000, 0, 0, 0, 50, 0, 1, 0, 160, 120, 0, 0, 0, 0 })
				w.Write(v);
			return File("v.avi", m.ToArray());
		}
		/// <summary>
		/// A MIDI file of 1.25 s, 480 ticks a quarter note: its first track sets a tempo of a second a
		/// quarter, at tick 480 one of a quarter of a second; the last note of the second track (in
		/// running status) ends at tick 960.
		/// </summary>
		internal static string Midi(string dir)
		{
			MemoryStream m = new MemoryStream();
			m.Write(new byte[] { (byte)'M', (byte)'T', (byte)'h', (byte)'d', 0, 0, 0, 6, 0, 1, 0, 2, 1, 0xE0 }, 0, 14);
			foreach (byte[] t in new[] {
				new byte[] { 0, 0xFF, 0x51, 3, 0x0F, 0x42, 0x40, 0x83, 0x60, 0xFF, 0x51, 3, 0x03, 0xD0, 0x90, 0, 0xFF, 0x2F, 0 },
				new byte[] { 0, 0x90, 0x3C, 0x40, 0x83, 0x60, 0x3E, 0x40, 0x83, 0x60, 0x3C, 0, 0, 0xFF, 0x2F, 0 } })
			{
				// Only the lowest byte of each track length is written, so a track array must stay
				// under 256 bytes.
				m.Write(new byte[] { (byte)'M', (byte)'T', (byte)'r', (byte)'k', 0, 0, 0, (byte)t.Length }, 0, 8);
				m.Write(t, 0, t.Length);
			}
			string f = Path.Combine(dir, "m.mid");
			System.IO.File.WriteAllBytes(f, m.ToArray());
			return f;
		}
		static double Pos(IPerformer q)
		{
			// The position is unboxed as a double, so any other boxed type throws
			// InvalidCastException.
			return (double)q.getProperty(P_CurPos, null);
		}
		/// <summary>
		/// The loop stops when ms have passed or done returns true, calling done before each 10 ms
		/// sleep; side effects in done run on every pass.
		/// </summary>
		static void Pump(int ms, Func<bool> done)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (w.ElapsedMilliseconds < ms && !done())
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}
		static List<int> Fired(IPerformer q)
		{
			List<int> fired = new List<int>();
			// Only event 200 is recorded, and each firing adds 200 to the list.
			q.getEventByID(200).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(200); });
			return fired;
		}

		[Fact]
		public void OpensAndPlaysToTheEndFiresFinishLoopsAndAutoPlays()
		{
			List<int> fired = Fired(q);
			ValroRelTests.Run(q, M_Open, Wav(0.4));
			Assert.Equal(0.4, q.getProperty(P_Duration, null));
			ValroRelTests.Run(q, M_Play);
			Pump(150, () => false);
			// After 150 ms of a 0.4 s file the position has moved but has not reached the end.
			Assert.InRange(Pos(q), 0.05, 0.39);
			Pump(2000, () => fired.Count > 0);
			Assert.Equal(new List<int> { 200 }, fired);
			// After the finish fires, the position stays at the full 0.4 s.
			Assert.Equal(0.4, Pos(q));

			q.setProperty(P_Loop, null, true);
			ValroRelTests.Run(q, M_Play);
			double last = 0;
			bool again = false;
			// Each call records the position and stops once it falls below the last one, which
			// shows the loop went back to the start.
			Pump(1500, () => { double p = Pos(q); again = p < last; last = p; return again; });
			Assert.True(again);
			ValroRelTests.Run(q, M_Stop);
			// Looping did not fire the finish event again.
			Assert.Single(fired);

			q.setProperty(P_AutoPlay, null, true);
			// With AutoPlay on, Open starts playing by itself, so the position moves with no Play.
			ValroRelTests.Run(q, M_Open, Midi(dir));
			Pump(150, () => false);
			Assert.True(Pos(q) > 0);
			ValroRelTests.Run(q, M_Stop);
		}

		[Fact]
		public void StopPauseBeginEndNextAndBackMoveThePosition()
		{
			ValroRelTests.Run(q, M_Open, Wav(5));
			Assert.Equal(5.0, q.getProperty(P_Duration, null));
			ValroRelTests.Run(q, M_Next);
			ValroRelTests.Run(q, M_Next);
			// Next and Back move by 0.5 s each: two Next give 1.0 and one Back gives 0.5; End goes
			// to the 5.0 s length and Begin to 0.
			Assert.Equal(1.0, Pos(q));
			ValroRelTests.Run(q, M_Back);
			Assert.Equal(0.5, Pos(q));
			ValroRelTests.Run(q, M_End);
			Assert.Equal(5.0, Pos(q));
			ValroRelTests.Run(q, M_Begin);
			Assert.Equal(0.0, Pos(q));

			ValroRelTests.Run(q, M_Play);
			Pump(200, () => false);
			ValroRelTests.Run(q, M_Pause);
			double p = Pos(q);
			Pump(200, () => false);
			Assert.True(p > 0);
			// While paused the position does not move over 200 ms, and Play goes on from it.
			Assert.Equal(p, Pos(q));
			ValroRelTests.Run(q, M_Play);
			Pump(100, () => false);
			Assert.True(Pos(q) > p);
			// Play while playing starts again without an error
			List<object> errors = new List<object>();
			q.getEventByID(201).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { errors.Add(e[0].getCoreValue()); });
			ValroRelTests.Run(q, M_Play);
			Pump(100, () => errors.Count > 0);
			Assert.Empty(errors);
			ValroRelTests.Run(q, M_Stop);
			Pump(100, () => false);
			// Stop puts the position back at 0.
			Assert.Equal(0.0, Pos(q));
		}

		[Fact]
		public void AnUnreadableFileFiresErrorAndTheVideoIsPlacedInItsWindow()
		{
			List<object> errors = new List<object>();
			q.getEventByID(201).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { errors.Add(e[0].getCoreValue()); });
			ValroRelTests.Run(q, M_Open, File("bad.wav", new byte[] { 1, 2, 3 }));
			Assert.Single(errors);
			// A three-byte file cannot be opened; event 201 fires once, carrying the player's
			// sErrMsg.
			Assert.Equal(((clsEPQuartz)q).sErrMsg, errors[0]);
			Assert.NotEqual("", errors[0]);

			// A clsPerformer holding only the page's ID makes the run page the video window.
			q.setProperty(P_VideoWin, null, new clsPerformer { PageID = ((Iepid)page).ID });
			q.setProperty(P_Allign, null, ContentAlignment.BottomRight);
			ValroRelTests.Run(q, M_Open, Avi());
			Assert.Equal(2.0, q.getProperty(P_Duration, null));
			Control video = page.Controls.Cast<Control>().Single(c => c.GetType().Namespace == "QuartzTypeLib");
			// With BottomRight the 160 x 120 video sits in the page's lower right corner.
			Assert.Equal(new Rectangle(page.ClientSize.Width - 160, page.ClientSize.Height - 120, 160, 120), video.Bounds);
			Assert.True(video.Visible);

			q.setProperty(P_ManualPos, null, new Point(10, 20));
			q.setProperty(P_UseManPos, null, true);
			q.setProperty(P_ManualSize, null, new Size(50, 40));
			q.setProperty(P_UseManSize, null, true);
			ValroRelTests.Run(q, M_Open, Avi());
			video = page.Controls.Cast<Control>().Single(c => c.GetType().Namespace == "QuartzTypeLib");
			// Once both Use flags are set and the file is opened again, the manual place and size
			// replace the alignment.
			Assert.Equal(new Rectangle(10, 20, 50, 40), video.Bounds);
		}
	}
}
