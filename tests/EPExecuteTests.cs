/*
 * Drives an Execute performer through its methods on a running page, then checks its properties,
 * the IDs of the events it fires and the native window it works on. New designs the page, runs it,
 * and plugs a recorder into every event of the running performer, so each firing appends its ID to
 * fired; the Exit event (102) also records the thread it came on. Events that arrive through the
 * page's timer or UI thread only run while the message loop turns, so the tests wait for them with
 * WaitFor. The P_ and M_ constants are property and method indexes passed to getProperty,
 * setProperty and ValroRelTests.Run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CyvoLix;
using EPExecute;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The Execute performer on a running page of the program, launching real programs (Process)
	/// and working on their main window in the user32 stand-in's window table, where the test makes
	/// the window a program would show.
	/// </summary>
	public class EPExecuteTests : ProgramTest
	{
		/// <summary>
		/// These native calls make the program's main window and read back its style, rectangle and
		/// existence; the performer's effects on that window are checked through them.
		/// </summary>
		[DllImport("libuser32.so")]
		static extern IntPtr CreateWindowEx(int exStyle, string cls, string title, int style, int x, int y, int cx, int cy, IntPtr parent, IntPtr menu, IntPtr inst, IntPtr param);
		[DllImport("libuser32.so")]
		static extern IntPtr GetWindowLong(IntPtr h, int index);
		[DllImport("libuser32.so")]
		static extern bool GetWindowRect(IntPtr h, int[] rc);
		[DllImport("libuser32.so")]
		static extern IntPtr FindWindow(string cls, string title);
		[DllImport("libuser32.so")]
		static extern bool IsWindow(IntPtr h);

		const int P_File = 1, P_Param = 2, P_Forever = 3, P_Timeout = 4, P_AutoKill = 5, P_Fail = 7, P_Error = 8, P_Exited = 9,
			P_ExitCode = 11, P_ExitTime = 12, P_StartTime = 13, P_PrcName = 15, P_WinTimeout = 17, P_Caption = 18, P_Minimized = 19;
		const int M_Launch = 2, M_Close = 3, M_Kill = 4, M_WaitExit = 5, M_WaitIdle = 6, M_ToFront = 7, M_TopMost = 8, M_DelMinBox = 9,
			M_DelMaxBox = 10, M_Move = 12, M_Hide = 13, M_Show = 14, M_Mini = 15, M_Maxi = 16, M_Restore = 17;
		/// <summary>
		/// Style bits read with GetWindowLong: index -16 returns the window style (visible,
		/// minimize box, maximize box), and -20 returns the extended style (topmost).
		/// </summary>
		const int WS_VISIBLE = 0x10000000, WS_MINIMIZEBOX = 0x20000, WS_MAXIMIZEBOX = 0x10000, WS_EX_TOPMOST = 8;

		/// <summary>
		/// Taken when the class is constructed, before any Launch changes the working folder, so
		/// that Dispose can put it back.
		/// </summary>
		readonly string cwd = Environment.CurrentDirectory;
		EPForm run;
		/// <summary>
		/// Event IDs in firing order, filled by the handlers New plugs in and read by the WaitFor
		/// conditions.
		/// </summary>
		readonly List<int> fired = new List<int>();
		/// <summary>
		/// Managed thread ID on which Exit (102) fired; it stays 0 until that event fires.
		/// </summary>
		int exitThread = 0;

		public EPExecuteTests()
			: base(typeof(Execute))
		{
		}
		public override void Dispose()
		{
			// Launch makes the program's folder the working folder of the host
			Environment.CurrentDirectory = cwd;
			// closing the running page ends the performer's program
			base.Dispose();
		}

		/// <summary>
		/// An Execute put on a new page with its file and parameters (and the actions design makes),
		/// the page run: the performer of the running page.
		/// </summary>
		Execute New(string file, string args, Action<EPForm, IPerformer> design = null)
		{
			EPForm page = NewPage();
			IPerformer put = Put(typeof(Execute));
			put.setProperty(P_File, null, file);
			put.setProperty(P_Param, null, args);
			// Actions added here belong to the designed page, so they are part of the page that
			// RunPage builds.
			if (design != null)
				design(page, put);
			run = f.RunPage(((Iepid)page).ID);
			// Properties and events are read from the running page's instance, found by the
			// designed performer's ID.
			Execute x = (Execute)run.FindComponentByID(put.ID);
			for (int i = 0; i < x.getEventCount(); i++)
			{
				IEvent ev = x.getEventByIndex(i);
				// ev is declared inside the loop body, so each delegate records its own event's
				// ID; capturing i instead would read the loop's final value.
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e)
				{
					fired.Add(ev.ID);
					if (ev.ID == 102)
						exitThread = Thread.CurrentThread.ManagedThreadId;
				});
			}
			return x;
		}
		static object Get(IPerformer p, int index)
		{
			return p.getProperty(index, null);
		}
		/// <summary>
		/// Polls done about every 20 ms until ms have passed, calling DoEvents each time so timer
		/// ticks and events sent to this thread can run. done is checked once more at the end, so a
		/// condition that turns true at the deadline still counts; with 3000 ms that is roughly 150
		/// polls.
		/// </summary>
		static bool WaitFor(Func<bool> done, int ms)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (!done() && w.ElapsedMilliseconds < ms)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return done();
		}

		[Fact]
		public void LaunchRunsTheProgramWaitsForItAndExitGivesItsResults()
		{
			// bash sleeps half a second and exits with code 3, which gives a run time that can be
			// measured and a non-zero exit code.
			Execute x = New("/bin/bash", "-c \"sleep 0.5; exit 3\"");
			// With Forever off and Timeout 100, WaitExit gives up after about 100 ms while the
			// program is still running; hence the 80–400 ms range and Exited still false.
			x.setProperty(P_Forever, null, false);
			x.setProperty(P_Timeout, null, 100);
			ValroRelTests.Run(x, M_Launch, false);
			Assert.Equal(new[] { 100 }, fired);
			Assert.Equal(false, Get(x, P_Fail));
			Stopwatch w = Stopwatch.StartNew();
			ValroRelTests.Run(x, M_WaitExit);
			Assert.InRange(w.ElapsedMilliseconds, 80, 400);
			Assert.Equal(false, Get(x, P_Exited));
			// Exit comes on the page's (the UI) thread
			Assert.True(WaitFor(() => fired.Contains(102), 3000));
			Assert.Equal(Thread.CurrentThread.ManagedThreadId, exitThread);
			Assert.Equal(true, Get(x, P_Exited));
			Assert.Equal(3, Get(x, P_ExitCode));
			Assert.Equal("bash", Get(x, P_PrcName));
			// The run lasts about 0.5 s, so the 300 ms to 3 s window on ExitTime minus StartTime
			// allows for scheduling slack.
			Assert.InRange((DateTime)Get(x, P_ExitTime) - (DateTime)Get(x, P_StartTime), TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(3));

			// After the exit there is no running process, so WaitIdle reports its failure through
			// Fail, Error and event 101.
			ValroRelTests.Run(x, M_WaitIdle);
			Assert.Equal(true, Get(x, P_Fail));
			Assert.Equal("The Executable is not running.", Get(x, P_Error));
			Assert.Equal(101, fired[fired.Count - 1]);
		}

		[Fact]
		public void AMissingProgramFailsWithError()
		{
			// A fresh GUID name in the temp folder, so no file by that name is there.
			Execute x = New(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), "");
			ValroRelTests.Run(x, M_Launch, false);
			Assert.Equal(true, Get(x, P_Fail));
			Assert.Equal("Executable file not found", Get(x, P_Error));
			// Only the failure event fires; Launch's success event 100 is not raised.
			Assert.Equal(new[] { 101 }, fired);
		}

		[Fact]
		public void AutoKillKillsOrRaisesTheOldInstanceAndKillAndCloseEndIt()
		{
			// sleep 30 outlives the test, so the process only ends through Kill, Close or the page
			// being closed.
			Execute x = New("/bin/sleep", "30");
			ValroRelTests.Run(x, M_Launch, false);
			DateTime first = (DateTime)Get(x, P_StartTime);
			Thread.Sleep(100);
			// Without AutoKill, a second Launch leaves the first process running: StartTime is
			// unchanged and no second 100 fires.
			ValroRelTests.Run(x, M_Launch, false);
			Assert.Equal(first, Get(x, P_StartTime));
			Assert.Equal(new[] { 100 }, fired);
			// With AutoKill on, the old instance is ended and a new one started, so StartTime
			// moves later and 100 fires again.
			x.setProperty(P_AutoKill, null, true);
			ValroRelTests.Run(x, M_Launch, false);
			Assert.True((DateTime)Get(x, P_StartTime) > first);
			Assert.Equal(new[] { 100, 100 }, fired);

			ValroRelTests.Run(x, M_Kill);
			// Kill's exit is only seen later, hence the wait; Close after a fresh Launch has
			// already set Exited by the time it returns.
			Assert.True(WaitFor(() => (bool)Get(x, P_Exited), 3000));
			ValroRelTests.Run(x, M_Launch, false);
			Assert.Equal(false, Get(x, P_Exited));
			ValroRelTests.Run(x, M_Close);
			Assert.Equal(true, Get(x, P_Exited));
		}

		[Fact]
		public void WithoutItsMainWindowLaunchTimesOut()
		{
			Execute x = New("/bin/sleep", "30");
			// With a window timeout of 0 and sleep showing no window, the main-window search gives
			// up: 100 fires on launch, then 103, then 101, and Error holds "Timeout".
			x.setProperty(P_WinTimeout, null, 0);
			ValroRelTests.Run(x, M_Launch, false);
			Assert.True(WaitFor(() => fired.Count == 3, 3000));
			Assert.Equal(new[] { 100, 103, 101 }, fired);
			Assert.Equal("Timeout", Get(x, P_Error));
		}

		[Fact]
		public void WindowMethodsWorkOnTheProgramsWindowAndItsStateChangesFireEvents()
		{
			string caption = "Program " + Guid.NewGuid().ToString("N");
			// the parent page picked in the action editor
			Execute x = New("/bin/sleep", "30", (page, put) => NewAction(page, put, "SetParent", ((Iepid)page).InstanceName));
			x.setProperty(P_Caption, null, caption);
			ValroRelTests.Run(x, M_Launch, false);
			// the program shows its window later; the helper form's timer looks for it once a second
			IntPtr h = CreateWindowEx(0, "TestApp", caption, WS_VISIBLE | WS_MINIMIZEBOX | WS_MAXIMIZEBOX, 0, 0, 300, 200, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			Assert.True(WaitFor(() => fired.Count == 2, 3000));
			Assert.Equal(new[] { 100, 104 }, fired);
			// After SetParent the window is no longer top-level, so FindWindow with its caption
			// finds nothing, while IsWindow shows that it still exists.
			RunAction(x.InstanceName + ".SetParent");
			Assert.Equal(IntPtr.Zero, FindWindow(null, caption));
			Assert.True(IsWindow(h));

			ValroRelTests.Run(x, M_ToFront);
			ValroRelTests.Run(x, M_TopMost);
			Assert.Equal(WS_EX_TOPMOST, GetWindowLong(h, -20).ToInt32() & WS_EX_TOPMOST);
			ValroRelTests.Run(x, M_DelMinBox);
			ValroRelTests.Run(x, M_DelMaxBox);
			Assert.Equal(0, GetWindowLong(h, -16).ToInt32() & (WS_MINIMIZEBOX | WS_MAXIMIZEBOX));
			ValroRelTests.Run(x, M_Move, 10, 20);
			int[] rc = new int[4];
			Assert.True(GetWindowRect(h, rc));
			// rc holds left, top, right, bottom; Move to 10,20 keeps the 300×200 size, which gives
			// 310 and 220.
			Assert.Equal(new[] { 10, 20, 310, 220 }, rc);

			// the timer then watches the window's state
			int[] methods = { M_Mini, M_Maxi, M_Restore, M_Hide, M_Show };
			for (int i = 0; i < methods.Length; i++)
			{
				ValroRelTests.Run(x, methods[i]);
				// Each method i expects event 105+i: Mini 105, Maxi 106, Restore 107, Hide 108,
				// Show 109. ev is a new local on each pass, so the lambda sees that pass's value.
				int ev = 105 + i;
				Assert.True(WaitFor(() => fired.Contains(ev), 3000));
				if (i == 0)
					Assert.Equal(true, Get(x, P_Minimized));
			}
			Assert.Equal(new[] { 100, 104, 105, 106, 107, 108, 109 }, fired);
			Assert.Equal("", Status);
			ValroRelTests.Run(x, M_Kill);
			// Killing the program destroys its window too.
			Assert.False(IsWindow(h));
		}
	}
}
