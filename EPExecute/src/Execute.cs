/*
 * Starts an external program from the performer's properties and then drives that program's main
 * window through user32 calls. launchPrc starts the process and looks for the main window, either
 * by the FindByCaption text or by the process's main window handle. If no window is found yet, it
 * starts the helper form's timer, and CheckMainWindow counts each attempt against LaunchTimeout
 * until it raises UIReady or Timeout. prc and hwndMain are the state most members share: window
 * operations call refreshWhnd first, and exited, killPrc and clear reset them. Host actions arrive
 * in DO by method ID, events go out through the clsEPEvent fields, and the property indexer
 * recomputes the read-only process properties on every read.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing;
using CyvoLix;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace EPExecute
{
	/// <summary>
	/// Runs an external program and controls its behavior.
	/// </summary>
	[Serializable()]
	public class Execute : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		#region structures
		/// <summary>
		/// Four ints in declared order. Used here only as the normal-position part of
		/// WINDOWPLACEMENT, so the layout, not the field names, is what must match the native
		/// structure.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct RECT
		{
			public int x;
			public int y;
			public int w;
			public int h;
		}
 
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct POINT
		{
			public Int32 x;
			public Int32 y;
		}
 
		/// <summary>
		/// Mirrors the native placement structure field by field, so GetWindowPlacement can fill it
		/// by reference. The native call expects length to hold the structure's size before the
		/// call.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct WINDOWPLACEMENT
		{
			public uint length;
			public uint flags;
			public uint showCmd;
			public Execute.POINT ptMinPosition;
			public Execute.POINT ptMaxPosition;
			public Execute.RECT rcNormalPosition;
		}
		#endregion

		#region win32 definitions
		/// <summary>
		/// Used for three jobs: the top-most setting, the frame refresh after a style change, and
		/// the Move action. The flags below decide which of the position, size and z-order
		/// arguments are honoured.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(IntPtr hWnd,IntPtr hWndInsertAfter,int X,int Y,int cx,int cy,uint uFlags);

		// Constants used for SetWindowPos:
		const int SWP_NOSIZE = 0x0001;
		const int SWP_NOMOVE = 0x0002;
		const int SWP_NOZORDER = 0x0004;
		const int SWP_NOREDRAW = 0x0008;
		const int SWP_NOACTIVATE = 0x0010;
		const int SWP_FRAMECHANGED = 0x0020;  /* The frame changed: send WM_NCCALCSIZE */
		const int SWP_SHOWWINDOW = 0x0040;
		const int SWP_HIDEWINDOW = 0x0080;
		const int SWP_NOCOPYBITS = 0x0100;
		const int SWP_NOOWNERZORDER = 0x0200;  /* Don't do owner Z ordering */
		const int SWP_NOSENDCHANGING = 0x0400;  /* Don't send WM_WINDOWPOSCHANGING */
		const int SWP_DRAWFRAME = SWP_FRAMECHANGED;
		const int SWP_NOREPOSITION = SWP_NOOWNERZORDER;
		const int SWP_DEFERERASE = 0x2000;
		const int SWP_ASYNCWINDOWPOS = 0x4000;

		/// <summary>
		/// Insert-after values are passed to SetWindowPos wrapped in an IntPtr. -1 (HWND_TOPMOST)
		/// is the one topMost, delMinBox and delMaxBox pass.
		/// </summary>
		const int HWND_TOP = 0;
		const int HWND_BOTTOM = 1;
		const int HWND_TOPMOST = -1;
		const int HWND_NOTOPMOST = -2;

		/// <summary>
		/// Indices for GetWindowLong and SetWindowLong. delMinBox and delMaxBox read and rewrite
		/// the window style through GWL_STYLE.
		/// </summary>
		const int GWL_WNDPROC = -4;
		const int GWL_HINSTANCE = -6;
		const int GWL_HWNDPARENT = -8;
		const int GWL_STYLE = -16;
		const int GWL_EXSTYLE = -20;
		const int GWL_USERDATA = -21;
		const int GWL_ID = -12;

		/// <summary>
		/// Style bits for the caption-bar buttons. Clearing one of them from GWL_STYLE removes that
		/// button once the frame is recalculated.
		/// </summary>
		const int WS_MINIMIZEBOX = 0x00020000;
		const int WS_MAXIMIZEBOX = 0x00010000;

		/// <summary>
		/// Returns the 32-bit style word, which delMinBox and delMaxBox change and write back
		/// through SetWindowLong.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		public static extern int SetWindowLong(IntPtr hWnd,int nIndex,int dwNewLong);

		[DllImport("user32.dll")]
		public static extern bool BringWindowToTop(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool IsWindow(IntPtr hWnd);

		/// <summary>
		/// Used by the SetParent action to make the program's main window a child of a form, so it
		/// is drawn inside that form's client area.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		/// <summary>
		/// Called with a null class name, so a top-level window of any class whose caption equals
		/// the FindByCaption text matches.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(string lpClassName,string lpWindowName);

		[DllImport("user32.dll")]
		public static extern bool GetWindowPlacement(IntPtr hWnd, ref Execute.WINDOWPLACEMENT lpwndpl);

		/// <summary>
		/// Queues a message to the window and returns without waiting for the window to handle it.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd,uint Msg,int wParam,int lParam);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd,int nCmdShow);

		/// <summary>
		/// Comes from InstallLib.dll, which DistributionFiles lists. CheckMainWindowState compares
		/// its result with the SW_ constants below.
		/// </summary>
		[DllImport("InstallLib.dll")]
		public static extern int DLLGetWindowState(IntPtr hWnd);

		// ShowWindow constants ( edited to proper C# conformance 
        // from http://pinvoke.net/default.aspx/user32.ShowWindow )
		const int SW_HIDE = 0;
		const int SW_SHOWNORMAL = 1;
		const int SW_NORMAL = 1;
		const int SW_SHOWMINIMIZED = 2;
		const int SW_SHOWMAXIMIZED = 3;
		const int SW_MAXIMIZE = 3;
		const int SW_SHOWNOACTIVATE = 4;
		const int SW_SHOW = 5;
		const int SW_MINIMIZE = 6;
		const int SW_SHOWMINNOACTIVE = 7;
		const int SW_SHOWNA = 8;
		const int SW_RESTORE = 9;
		const int SW_SHOWDEFAULT = 10;
		const int SW_FORCEMINIMIZE = 11;
		const int SW_MAX = 11;

		/// <summary>
		/// Asks a window to close. The program may ask the user first, so the window can stay open.
		/// </summary>
		const uint WM_CLOSE = 0x0010;
		#endregion

		#region members and constructs
		/// <summary>
		/// Helper form, created on the first launch and kept for later launches. It hosts the
		/// search timer and is the SynchronizingObject for the Exited event. OnClosing closes it
		/// and sets it back to null.
		/// </summary>
		private FRMRES frmThread = null;
		/// <summary>
		/// Most failed CheckMainWindow attempts allowed before Timeout. It is reloaded from
		/// LaunchTimeout each time a launch starts the window search.
		/// </summary>
		private int WaitSeconds = 10;
		/// <summary>
		/// Failed window-search attempts since the current search began. launchPrc resets it to 0
		/// when it starts the timer.
		/// </summary>
		private int nCount = 0;
		/// <summary>
		/// Last window state seen by CheckMainWindowState, used to fire events only on a change. It
		/// starts at SW_SHOWNORMAL and is reset to that on every launch.
		/// </summary>
		private int nWinState = 1;
		/// <summary>
		/// Cached main window handle. IntPtr.Zero means not found yet, or forgotten by killPrc,
		/// clear or exited.
		/// </summary>
		private IntPtr hwndMain = IntPtr.Zero;

		/// <summary>
		/// One attempt to find the main window during a timed search; it does nothing once hwndMain
		/// is set. On success it calls StopTimer with true when WatchState is off and false when it
		/// is on, applies TopMost and raises UIReady. On failure it counts the attempt.
		/// </summary>
		public void CheckMainWindow()
		{
			if(hwndMain == IntPtr.Zero)
			{
				try
				{
					// A non-empty caption takes priority: FindWindow is used even when the process
					// has a main window handle of its own.
					string sCaption = clsProperty.ToString(propDescs[ID_WinCaption].objProperty.getCoreValue());
					if(sCaption.Length > 0)
					{
						hwndMain = FindWindow(null,sCaption);
					}
					else if (prc != null && !prc.HasExited && IsWindow(prc.MainWindowHandle))
					{
						hwndMain = prc.MainWindowHandle;
					}
					if(hwndMain != IntPtr.Zero)
					{
						frmThread.StopTimer(!clsProperty.ToBool(propDescs[ID_WatchState].objProperty.getCoreValue()));
						if(clsProperty.ToBool(propDescs[ID_TopMost].objProperty.getCoreValue()))
						{
							topMost();
						}
						// UIReady is raised here when the window appears after the launch. When
						// launchPrc finds the window at once, it raises UIReady itself.
						eMainWin.epHandler(this,new EventArgs());
						Cursor.Current = Cursors.Default;
						return;
					}
				}
				catch
				{
				}
				// Reached when the window is still missing or the search threw; both count as one
				// failed attempt.
				nCount++;
				// Example: with WaitSeconds 10, calls 1 to 10 that find nothing only show the wait
				// cursor. The 11th raises Timeout and then Error, because nCount becomes 11, which
				// is greater than 10.
				if(nCount > WaitSeconds)
				{
					frmThread.StopTimer(true);
					// The Error text is set before the events fire, so Timeout and Error handlers
					// can read it.
					propDescs[ID_Error].objProperty.setProperty("Timeout");
					eTimeout.epHandler(this,new EventArgs());
					eError.epHandler(this,new EventArgs());
					Cursor.Current = Cursors.Default;
				}
				else
				{
					Cursor.Current = Cursors.WaitCursor;
				}
			}
		}
		/// <summary>
		/// Fills hwndMain only while it is zero, by caption first and then by the process's main
		/// window handle. A handle already cached is kept, even a stale one, until exited, killPrc
		/// or clear resets it. Exceptions leave the handle as it was.
		/// </summary>
		private void refreshWhnd()
		{
			try
			{
				if(hwndMain == IntPtr.Zero)
				{
					string sCaption = clsProperty.ToString(propDescs[ID_WinCaption].objProperty.getCoreValue());
					if(sCaption.Length > 0)
					{
						hwndMain = FindWindow(null,sCaption);
					}
					else if (prc != null && !prc.HasExited && prc.MainWindowHandle != IntPtr.Zero)
					{
						hwndMain = prc.MainWindowHandle;
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Turns changes in the window's state into events. Example: nWinState 1 and the DLL
		/// reports 2, so Minimized fires and nWinState becomes 2. Another report of 2 fires
		/// nothing. A later report of 1 fires Restored and stores 1. Nothing happens while no
		/// window is known.
		/// </summary>
		public void CheckMainWindowState()
		{
			refreshWhnd();
			if(hwndMain != IntPtr.Zero)
			{
				int ns = DLLGetWindowState(hwndMain);
				if(ns == SW_SHOWMINIMIZED)
				{
					if(nWinState != SW_SHOWMINIMIZED)
					{
						nWinState = SW_SHOWMINIMIZED;
						// These state events pass null instead of an EventArgs instance.
						eMini.epHandler(this,null);
					}
				}
				else if(ns == SW_SHOWMAXIMIZED)
				{
					if(nWinState != SW_SHOWMAXIMIZED)
					{
						nWinState = SW_SHOWMAXIMIZED;
						eMaxi.epHandler(this,null);
					}
				}
				else if(ns == SW_HIDE)
				{
					if(nWinState != SW_HIDE)
					{
						nWinState = SW_HIDE;
						eHide.epHandler(this,null);
					}
				}
				else
				{
					// Any other reported value counts as a normal visible window. The event is
					// chosen from the previous state, then the raw value is stored, so a second
					// normal report fires nothing.
					if(nWinState == SW_SHOWMINIMIZED || nWinState == SW_SHOWMAXIMIZED)
					{
						eRestore.epHandler(this,null);
					}
					else if(nWinState == SW_HIDE)
					{
						eShow.epHandler(this,null);
					}
					nWinState = ns;
				}
			}
		}
		/// <summary>
		/// HWND_TOPMOST with SWP_NOMOVE and SWP_NOSIZE changes only the z-order, so the window
		/// keeps its position and size.
		/// </summary>
		private void topMost()
		{
			refreshWhnd();
			if(hwndMain != IntPtr.Zero)
			{
				SetWindowPos(hwndMain,new IntPtr(HWND_TOPMOST),0,0,0,0,SWP_NOMOVE | SWP_NOSIZE);
			}
		}

		/// <summary>
		/// Removes the minimize box by rewriting the style word. The SetWindowPos call with
		/// SWP_FRAMECHANGED makes the new style take effect on the frame. Because of SWP_NOZORDER,
		/// the top-most argument is ignored, and the window does not become top-most.
		/// </summary>
		private void delMinBox()
		{
			refreshWhnd();
			if(hwndMain != IntPtr.Zero)
			{
				int	t = GetWindowLong(hwndMain, GWL_STYLE);
				// Clears only the minimize bit; every other style bit is written back unchanged.
				t = t & ~WS_MINIMIZEBOX;
				SetWindowLong(hwndMain,GWL_STYLE,t);
				SetWindowPos(hwndMain,new IntPtr(HWND_TOPMOST),0,0,0,0,SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
			}
		}

		/// <summary>
		/// Same read-modify-write steps as delMinBox, clearing the maximize bit instead.
		/// </summary>
		private void delMaxBox()
		{
			refreshWhnd();
			if(hwndMain != IntPtr.Zero)
			{
				int	t= GetWindowLong(hwndMain, GWL_STYLE);
				t = t & ~WS_MAXIMIZEBOX;
				SetWindowLong(hwndMain,GWL_STYLE,t);
				SetWindowPos(hwndMain,new IntPtr(HWND_TOPMOST),0,0,0,0,SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
			}
		}

		/// <summary>
		/// Process started by launchPrc. It is null before a launch, after clear, and after a start
		/// that failed before the process existed.
		/// </summary>
		private System.Diagnostics.Process prc = null;

		/// <summary>
		/// Runs on the helper form's thread because launchPrc sets it as SynchronizingObject, and
		/// forwards the exit as the Exit event.
		/// </summary>
		private void prc_Exited(object sender, EventArgs e) 
		{
			eExit.epHandler(this,e);
		}
		/// <summary>
		/// Posts WM_CLOSE and then kills the process at once without waiting for the close. Then it
		/// forgets the handle and stops the timer. prc itself stays set, so its exit data can still
		/// be read.
		/// </summary>
		private void killPrc()
		{
			refreshWhnd();
			if(hwndMain != IntPtr.Zero)
			{
				PostMessage(hwndMain,WM_CLOSE,0,0);
			}
			if(prc != null && (!prc.HasExited))
			{
				prc.Kill();
			}
			hwndMain = IntPtr.Zero;
			// frmThread is null before the first launch and after OnClosing.
			if(frmThread != null && !frmThread.IsDisposed)
			{
				frmThread.StopTimer(true);
			}
		}
		/// <summary>
		/// Ends the program and then releases the Process object, so the exit properties read their
		/// empty defaults afterwards.
		/// </summary>
		private void clear()
		{
			killPrc();
			if(prc != null)
			{
				prc.Close();
				prc = null;
			}
			if(hwndMain != IntPtr.Zero)
			{
				PostMessage(hwndMain,WM_CLOSE,0,0);
				hwndMain = IntPtr.Zero;
			}
		}
		/// <summary>
		/// The program counts as running while its process is alive, or while the cached window is
		/// still valid. So a window found by caption keeps it running even after prc has exited. A
		/// handle that is no longer a window is cleared here as a side effect.
		/// </summary>
		private bool exited()
		{
			if(prc != null && !prc.HasExited)
			{
				return false;
			}
			if(hwndMain != IntPtr.Zero)
			{
				if(IsWindow(hwndMain))
				{
					return false;
				}
				else
				{
					hwndMain = IntPtr.Zero;
				}
			}
			return true;
		}

		/// <summary>
		/// Launches the program named by the Filename property and raises exactly one of Error or
		/// Launch at the end. The exception is the early return for an already running program,
		/// which raises no event. bWait decides whether the host blocks in WaitForInputIdle after
		/// the start.
		/// </summary>
		private void launchPrc(bool bWait)
		{
			// If a previous program is still running, AutoKill decides between ending it and
			// launching anew, or restoring it and bringing it to the front.
			if(!exited())
			{
				if(clsProperty.ToBool(propDescs[ID_AutoKill].objProperty.getCoreValue()))
				{
					clear();
				}
				else
				{
					refreshWhnd();
					// Restores the window in case it was minimized or hidden, then raises it.
					ShowWindow(hwndMain,SW_RESTORE);
					BringWindowToTop(hwndMain);
					if(clsProperty.ToBool(propDescs[ID_TopMost].objProperty.getCoreValue()))
					{
						topMost();
					}
					return;
				}
			}
			// Keeps the caller's cursor so it can be restored at the end, whichever path is taken.
			System.Windows.Forms.Cursor con = System.Windows.Forms.Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			// A new launch starts from the normal state, so the first state check after it fires
			// only real changes.
			nWinState = SW_SHOWNORMAL;
			if(frmThread == null)
			{
				// Show followed by Hide creates the form's window handle without leaving it
				// visible. That handle lets the form host the timer and marshal the Exited event.
				frmThread = new FRMRES();
				frmThread.exeOwner = this;
				frmThread.Show();
				frmThread.Hide();
			}
			// Stops any timer left from a previous launch before a new search can start.
			frmThread.StopTimer(true);
			try
			{
				string filename = clsProperty.ToString(propDescs[ID_File].objProperty.getCoreValue());
				// An empty Filename is not an exception. Fail and Error are set, and the check
				// after the if raises the Error event.
				if(filename.Length == 0)
				{
					propDescs[ID_Fail].objProperty.setProperty(true);
					propDescs[ID_Error].objProperty.setProperty("Executable file not set");
				}
				else
				{
					propDescs[ID_Fail].objProperty.setProperty(false);
					// The stored name goes through clsPropFile.GetFilePath before the existence
					// check and the start.
					filename = clsPropFile.GetFilePath(filename);
					if (File.Exists(filename))
					{
						string sParam = clsProperty.ToString(propDescs[ID_Param].objProperty.getCoreValue());
						prc = new System.Diagnostics.Process();
						prc.StartInfo = new ProcessStartInfo(filename,sParam);
						bool bStarted = false;
						try
						{
							string sCaption = clsProperty.ToString(propDescs[ID_WinCaption].objProperty.getCoreValue());
							string sDir = Path.GetDirectoryName(filename);
							// Changes the host's current directory to the executable's folder, and
							// it stays changed after the launch. StartInfo sets no working
							// directory, so the program starts in that folder.
							Directory.SetCurrentDirectory(sDir);
							// Clears the old handle so the searches below cannot adopt the
							// previous program's window.
							hwndMain = IntPtr.Zero;
							// Start returns false when no new process was started, which is
							// handled by the else branch below.
							if(prc.Start())
							{
								// Tells the catch below that a process exists, so prc is kept for
								// later Close, Kill or Wait actions.
								bStarted = true;
								propDescs[ID_Fail].objProperty.setProperty(false);
								// The program may already have exited. Priority, the Exited hook
								// and the first window search are done only while it is alive.
								if(!prc.HasExited)
								{
									prc.PriorityClass = PropProcessPriority.ToProcessPriority(propDescs[ID_Priority].objProperty.getCoreValue());
									// Without EnableRaisingEvents the Exited handler is never
									// called; it is called on the helper form's (the UI) thread.
									prc.SynchronizingObject = frmThread;
									prc.EnableRaisingEvents = true;
									prc.Exited += new EventHandler(prc_Exited);
									// Yields the rest of this thread's time slice to other threads
									// before the first window lookup.
									Thread.Sleep(0);
									if(bWait)
									{
										if (!prc.HasExited)
										{
											// WaitForInputIdle blocks the host until the program
											// is idle. For a program with no message loop it
											// throws, and the outer catch reports that as an
											// error, keeping the started process.
											prc.WaitForInputIdle();
										}
									}
									if (!prc.HasExited)
									{
										try
										{
											if(sCaption.Length > 0)
											{
												hwndMain = FindWindow(null,sCaption);
											}
											else if (IsWindow(prc.MainWindowHandle))
											{
												hwndMain = prc.MainWindowHandle;
											}
										}
										catch
										{
										}
									}
								}
								// Runs even when the process has already exited, so a window with
								// the given caption can still be adopted.
								if(hwndMain == IntPtr.Zero && sCaption.Length > 0)
								{
									hwndMain = FindWindow(null,sCaption);
								}
								// No window yet, so the timed search starts. The attempt limit is
								// LaunchTimeout (default 10), and the count starts again from 0.
								if(hwndMain == IntPtr.Zero)
								{
									WaitSeconds = clsProperty.ToInt(propDescs[ID_WinTimeout].objProperty.getCoreValue());
									nCount = 0;
									frmThread.StartTimer();
								}
								else if(clsProperty.ToBool(propDescs[ID_WatchState].objProperty.getCoreValue()))
								{
									frmThread.StartTimer();
									frmThread.TimerID = 1;
								}
							}
							else
							{
								string s = "";
								// Start returned false. No process is kept, and Fail makes the
								// check below raise Error.
								propDescs[ID_Fail].objProperty.setProperty(true);
								propDescs[ID_Error].objProperty.setProperty("Launching the Executable failed." + s);
								prc = null;
							}
						}
						catch(Exception err)
						{
							// A failure after a successful start still reports Fail and Error. prc
							// is kept, so the running program can still be reached.
							propDescs[ID_Fail].objProperty.setProperty(true);
							propDescs[ID_Error].objProperty.setProperty("Launching the Executable failed." + err.Message);
							if(!bStarted)
								prc = null;
						}
					}
					else
					{
						// A missing file is reported like an empty name: Fail, an Error text, and
						// the Error event below.
						propDescs[ID_Fail].objProperty.setProperty(true);
						propDescs[ID_Error].objProperty.setProperty("Executable file not found");
					}
				}
				// Fail decides between the Error and Launch events, whichever path above set it.
				if(clsProperty.ToBool(propDescs[ID_Fail].objProperty.getCoreValue()))
				{
					eError.epHandler(this,new EventArgs());
				}
				else
				{
					eLaunch.epHandler(this,new EventArgs());
					// UIReady follows Launch only when the window was already found. Otherwise
					// CheckMainWindow raises it later.
					if(hwndMain != IntPtr.Zero)
					{
						if(clsProperty.ToBool(propDescs[ID_TopMost].objProperty.getCoreValue()))
						{
							topMost();
						}
						eMainWin.epHandler(this,new EventArgs());
					}
				}
			}
			catch(Exception err)
			{
				// The message is always recorded and Error is raised. Fail is set only when no
				// process exists or it has already exited, so a running program keeps the Fail
				// value set above.
				propDescs[ID_Error].objProperty.setProperty(err.Message);
				if(prc != null)
				{
					if(prc.HasExited)
					{
						propDescs[ID_Fail].objProperty.setProperty(true);
					}
				}
				else
				{
					propDescs[ID_Fail].objProperty.setProperty(true);
				}
				eError.epHandler(this,new EventArgs());
			}
			Cursor.Current = con;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Method IDs are both the indexes into objMethods and the nMethodID values DO switches on.
		/// They must stay 0 to MethodCount-1 with no gaps, or InitUIRes meets a null entry.
		/// </summary>
		const int IDM_SetProp = 0;
		const int IDM_AssignActs = 1;
		const int IDM_Launch = 2;
		const int IDM_Close = 3;
		const int IDM_Kill = 4;
		const int IDM_WaitExit = 5;
		const int IDM_WaitIdle = 6;
		const int IDM_ToFront = 7;
		const int IDM_TopMost = 8;
		const int IDM_DelMinBox = 9;
		const int IDM_DelMaxBox = 10;
		const int IDM_SetParent = 11;
		const int IDM_Move =12;
		const int IDM_Hide = 13;
		const int IDM_Show = 14;
		const int IDM_Mini = 15;
		const int IDM_Maxi = 16;
		const int IDM_Restore = 17;
		const int MethodCount = 18;
		/// <summary>
		/// Static, so every instance shares the same method objects. getMethod rebinds their owner
		/// to the calling instance each time.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];
		/// <summary>
		/// EventNames and EventDescs are filled in the same order as EPevents in initEvents, with
		/// index equal to the event ID minus 100.
		/// </summary>
		private static void initMethodEventNames()
		{
			EventNames[0] = "Launch";
			EventDescs[0] = "Occurs when the program is launched by this performer.";
			EventNames[1] = "Error";
			EventDescs[1] = "Occurs when this performer failed to launch the program. The Error property contains error message for the failure.";
			EventNames[2] = "Exit";
			EventDescs[2] = "Occurs when the program launched by this performer exits.";
			EventNames[3] = "Timeout";
			EventDescs[3] = "Occurs when this performer failed to detect the main window of the program launched by it in a time specified by Timeout property.";
			EventNames[4] = "UIReady";
			EventDescs[4] = "Occurs when the performer detects the main window of the program launched by this performer. This performer may control the external program only after this event.";
			EventNames[5] = "Minimized";
			EventDescs[5] = "Occurs when this performer detects that the main window of the program launched by this performer is minimized.";
			EventNames[6] = "Maximized";
			EventDescs[6] = "Occurs when this performer detects that the main window of the program launched by this performer is maximized.";
			EventNames[7] = "Restored";
			EventDescs[7] = "Occurs when this performer detects that the main window of the program launched by this performer is restored from minimized or maximized.";
			EventNames[8] = "Hide";
			EventDescs[8] = "Occurs when this performer detects that the main window of the program launched by this performer turns to invisible from visible.";
			EventNames[9] = "Show";
			EventDescs[9] = "Occurs when this performer detects that the main window of the program launched by this performer turns to visible from invisible.";

			// The first parameter is limited to this performer's own properties; the second takes
			// the value to assign.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp,2);
			objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc o1 = new clsPropPerformerPropDesc();
			o1.bRestrictToOwner = true;
			o1.nAttributes = 2;
			o1.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0,o1);
			objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1,new clsPropertyDesc());

			// The event parameter's type is built with IDE_Exit on a performer whose ControlID and
			// PageID are 0.
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs,2);
			objMethods[IDM_AssignActs].setParamDesc(0,"Event","The event to assign the actions to.");
			clsEventID eID = new clsEventID();
			clsPerformer f = new clsPerformer();
			f.ControlID = 0;
			f.PageID = 0;
			eID.EventID = IDE_Exit;
			eID.EventOwner = f;
			clsPropEventDesc o2 = new clsPropEventDesc(0,false,eID);
			o2.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0,o2);
			objMethods[IDM_AssignActs].setParamDesc(1,"Actions","The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1,new clsPropActionsDesc(1,false,null));

			// One boolean parameter; DO passes it to launchPrc as bWait, and uses true when the
			// action has no parameters.
			objMethods[IDM_Launch] = new clsMethod("Launch","Launch the program.",IDM_Launch,1);
			objMethods[IDM_Launch].setParamDesc(0,"WaitForInputIdle","If this parameter is true then the system will wait for the program launched by this performer to finish backend processing and get into a state of waiting for user input. This may give the program more CPU time to work and give the system better control of the program. But for some programs doing the waiting may stop the responding of the system. You may need to try this parameter both ways to see which one is better.");
			objMethods[IDM_Launch].setParameterType(0,new clsPropBoolDesc(0,false,true));

			objMethods[IDM_Close] = new clsMethod("Close","Request to close the program launched by this performer. A program may ask the user to save the changes and give the user a chance to cancel the closing of the program.",IDM_Close,0);

			objMethods[IDM_Kill] = new clsMethod("Kill","Kill the program launched by this performer. It does not give the user a chance to save changes or cancel the closing of the program.",IDM_Kill,0);

			objMethods[IDM_WaitExit] = new clsMethod("WaitForExit","Calling this method will pause the running of your current Lorvaza application and wait until the program launched by this performer exits.",IDM_WaitExit,0);
			
			objMethods[IDM_WaitIdle] = new clsMethod("WaitForIdle","Calling this method will pause the running of your current Lorvaza application and wait until the program launched by this performer finishes its work and enters into an idle state. The idle state is when the program is doing nothing except waiting for the user input.",IDM_WaitIdle,0);

			objMethods[IDM_ToFront] = new clsMethod("BringToFront","Brings the program launched by this performer to the front of all the other running programs.",IDM_ToFront,0);
			
			objMethods[IDM_TopMost] = new clsMethod("TopMost","Make the program always on the top of other windows.",IDM_TopMost,0);
			
			objMethods[IDM_DelMinBox] = new clsMethod("RemoveMinBox","Remove the minimize-box.",IDM_DelMinBox,0);

			objMethods[IDM_DelMaxBox] = new clsMethod("RemoveMaxBox","Remove the maximize-box.",IDM_DelMaxBox,0);

			// The parameter accepts only EPForm performers, which DO requires when it embeds the
			// window.
			objMethods[IDM_SetParent] = new clsMethod("SetParent","Set parent of the main window of the program launched by this performer. This program will appear inside of the parent page.",IDM_SetParent,1);
			objMethods[IDM_SetParent].setParamDesc(0,"Parent","The parent page.");
			clsPropPerformerDesc prpPerf = new clsPropPerformerDesc(0, false, null);
			prpPerf.tpPerformer = typeof(EPForm);
			objMethods[IDM_SetParent].setParameterType(0, prpPerf);

			// Two coordinates, read by DO as ints and passed to SetWindowPos with SWP_NOSIZE, so
			// only the position changes.
			objMethods[IDM_Move] = new clsMethod("Move", "Move the main window of the program launched by this performer.", IDM_Move, 2);
			objMethods[IDM_Move].setParamDesc(0, "Left", "The left position to move to.");
			objMethods[IDM_Move].setParameterType(0, new clsPropertyDesc(0, false, 0));
			objMethods[IDM_Move].setParamDesc(1, "Top", "The top position to move to.");
			objMethods[IDM_Move].setParameterType(1, new clsPropertyDesc(0, false, 0));
			
			objMethods[IDM_Hide] = new clsMethod("Hide","Hide the main window of the program launched by this performer.",IDM_Hide,0);
			
			objMethods[IDM_Show] = new clsMethod("Show","Show the main window of the program launched by this performer.",IDM_Show,0);
			
			objMethods[IDM_Mini] = new clsMethod("Minimize","Minimize the main window of the program launched by this performer.",IDM_Mini,0);
			
			objMethods[IDM_Maxi] = new clsMethod("Maximize","Maximize the main window of the program launched by this performer.",IDM_Maxi,0);
			
			objMethods[IDM_Restore] = new clsMethod("Restore","Restore the main window of the program launched by this performer.",IDM_Restore,0);
		}

		public void OnLanguageChange() { }

		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// Returns the shared static method object after pointing it and its parameter types at
		/// this instance. Its name and description are replaced with the localized text at the same
		/// index. Out-of-range indexes give null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for(int i=0;i<objMethods[index].ParamCount; i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			return null;
		}

		/// <summary>
		/// Shows nothing and always answers Retry.
		/// </summary>
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;			
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
		}
		/// <summary>
		/// Runs one host action by its method ID. Any exception thrown by a case, such as a wait on
		/// a program without a message loop, is passed to NotifyException instead of escaping.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
			switch(objAction.nMethodID)
			{
				case IDM_SetProp:
					// For a multi-valued property, AdditionalID serves both as the key and as the
					// selector when reading the new value.
					clsPropPerformerProp pb = objAction.methodParams[0] as clsPropPerformerProp;
					clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
					if(pp != null && pb != null)
					{
						setProperty(pp.PropertyID,pp.AdditionalID,objAction.methodParams[1].getCoreValue(pp.AdditionalID));
					}
					break;
				// Loads the chosen task or action list through the global load handler and
				// attaches it to this performer's event. Nothing happens when any lookup returns
				// null or no handler is set.
				case IDM_AssignActs:
					clsEventID eID = objAction.methodParams[0].getCoreValue() as clsEventID;
					if(eID != null)
					{
						clsPerformerActions pAct = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
						if(pAct != null)
						{
							IEvent iev = getEventByID(eID.EventID);
							if(iev != null)
							{
								if(clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask t = clsAppGlobals.OnLoadEventHandler(!pAct.bIsTask,pAct.ActionID);
									iev.getBaseEvent().setTask(t);
								}
							}
						}
					}
					break;
				case IDM_Launch:
					bool bWait = true;
					if(objAction.methodParams != null && objAction.methodParams.Length > 0)
					{
						bWait = clsProperty.ToBool(objAction.methodParams[0].getCoreValue());
					}
					launchPrc(bWait);
					break;
				// Asks the program to close through CloseMainWindow and WM_CLOSE, then calls
				// killPrc anyway, so Close always ends in a kill. The loop afterwards waits for
				// the process to finish exiting.
				case IDM_Close:
					if(prc != null)
					{
						if(!prc.HasExited)
						{
							if(prc.MainWindowHandle != IntPtr.Zero)
							{
								hwndMain = prc.MainWindowHandle;
							}
							BringWindowToTop(hwndMain);
							prc.CloseMainWindow();
						}
					}
					if(hwndMain != IntPtr.Zero)
					{
						PostMessage(hwndMain,WM_CLOSE,0,0);
					}
					killPrc(); //make sure the process is killed...
					if(prc != null)
					{
						// At most 10 sleeps of 500 ms, so the host blocks for at most about 5
						// seconds, and less once the process reports it has exited.
						for(int i=0; (!prc.HasExited) && i<10; i++)
						{
							Thread.Sleep(500);
						}
					}
					break;
				// killPrc has already set hwndMain to zero.
				case IDM_Kill:
					killPrc();
					if(hwndMain != IntPtr.Zero)
					{
						PostMessage(hwndMain,WM_CLOSE,0,0);
					}
					break;
				// Blocks the caller until the program exits. The wait has no limit when
				// WaitForever is true, and lasts Timeout milliseconds otherwise. With no process
				// launched it does nothing and raises no Error.
				case IDM_WaitExit:
					if(prc != null)
					{
						if(prc.HasExited)
						{
							propDescs[ID_Fail].objProperty.setProperty(true);
							propDescs[ID_Error].objProperty.setProperty("The Executable is not running.");
							eError.epHandler(this,new EventArgs());
						}
						else if(clsProperty.ToBool(propDescs[ID_Forever].objProperty.getCoreValue()))
						{
							prc.WaitForExit();
						}
						else
						{
							// With the default Timeout of 0, this only checks once and returns. A
							// wait that times out raises no event.
							prc.WaitForExit(clsProperty.ToInt(propDescs[ID_Timeout].objProperty.getCoreValue()));
						}
					}
					break;
				// Same rules as WaitForExit, waiting for the program to become idle. If the
				// program has no message loop, WaitForInputIdle throws and the exception goes to
				// NotifyException.
				case IDM_WaitIdle:
					if(prc != null)
					{
						if(prc.HasExited)
						{
							propDescs[ID_Fail].objProperty.setProperty(true);
							propDescs[ID_Error].objProperty.setProperty("The Executable is not running.");
							eError.epHandler(this,new EventArgs());
						}
						else if(clsProperty.ToBool(propDescs[ID_Forever].objProperty.getCoreValue()))
						{
							prc.WaitForInputIdle();
						}
						else
						{
							prc.WaitForInputIdle(clsProperty.ToInt(propDescs[ID_Timeout].objProperty.getCoreValue()));
						}
					}
					break;
				case IDM_ToFront:
					if(prc != null)
					{
						if (prc.HasExited)
						{
							propDescs[ID_Fail].objProperty.setProperty(true);
							propDescs[ID_Error].objProperty.setProperty("The Executable is not running.");
							eError.epHandler(this,new EventArgs());
						}
						else
						{
	                        try
	                        {
                                // Prefers the process's current main window; otherwise the cached
                                // handle is raised.
                                if (prc.MainWindowHandle != IntPtr.Zero)
                                {
                                    hwndMain = prc.MainWindowHandle;
                                }
                                BringWindowToTop(hwndMain);
	                        }
	                        catch (Exception err)
	                        {
	                            propDescs[ID_Fail].objProperty.setProperty(true);
	                            propDescs[ID_Error].objProperty.setProperty(err.Message);
	                            eError.epHandler(this, new EventArgs());
	                        }
						}
					}
					break;
				case IDM_TopMost:
					topMost();
					break;
				case IDM_DelMinBox:
					delMinBox();
					break;
				case IDM_DelMaxBox:
					delMaxBox();
					break;
				// Makes the program's main window a child of the chosen form, so it then moves and
				// clips with that form.
				case IDM_SetParent:
					clsPerformer p = objAction.methodParams[0].getCoreValue() as clsPerformer;
					if(p != null)
					{
						EPForm pForm = p.Owner as EPForm;
						if(pForm != null && !pForm.IsDisposed)
						{
							if(prc.MainWindowHandle != IntPtr.Zero)
							{
								hwndMain = prc.MainWindowHandle;
							}
							SetParent(hwndMain,pForm.Handle);
						}
					}
					break;
				case IDM_Move:
					int x = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
					int y = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
					// SWP_NOSIZE ignores the zero width and height, and SWP_NOZORDER ignores the
					// insert-after handle. For a window embedded by SetParent, x and y are
					// relative to the parent's client area.
					uint f = SWP_NOZORDER | SWP_NOSIZE;
					if (prc != null)
					{
						refreshWhnd();
						SetWindowPos(hwndMain, IntPtr.Zero, x, y, 0, 0, f);
					}
					break;
				case IDM_Hide:
					// Each show command refreshes the handle first. If no window is known,
					// ShowWindow gets a zero handle and fails without an exception.
					refreshWhnd();
					ShowWindow(hwndMain,SW_HIDE);
					break;
				case IDM_Show:
					refreshWhnd();
					ShowWindow(hwndMain,SW_SHOW);
					break;
				case IDM_Mini:
					refreshWhnd();
					ShowWindow(hwndMain,SW_MINIMIZE);
					break;
				case IDM_Maxi:
					refreshWhnd();
					ShowWindow(hwndMain,SW_MAXIMIZE);
					break;
				case IDM_Restore:
					refreshWhnd();
					ShowWindow(hwndMain,SW_RESTORE);
					break;
			}

			}
			catch(Exception err)
			{
				clsAppGlobals.NotifyException(this,err);
			}
		}

		#endregion

		#region events
		/// <summary>
		/// Event IDs run from 100 to 109, so ID minus 100 gives the index shared by EPevents,
		/// EventNames and the localized event tables.
		/// </summary>
		const int IDE_Lauch = 100;
		const int IDE_Error = 101;
		const int IDE_Exit = 102;
		const int IDE_Timeout = 103;
		const int IDE_UIReady = 104;
		const int IDE_Mini = 105;
		const int IDE_Maxi = 106;
		const int IDE_Restore = 107;
		const int IDE_Hide = 108;
		const int IDE_Show = 109;
		private static short eventCount = 10;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];
		/// <summary>
		/// Per-instance event objects, filled by initEvents and replaceable through SetEventObject.
		/// </summary>
		private CyvoLix.IEvent[] EPevents = new CyvoLix.IEvent[eventCount];
		private CyvoLix.clsEPEvent eLaunch = new CyvoLix.clsEPEvent(IDE_Lauch);
		private CyvoLix.clsEPEvent eError = new CyvoLix.clsEPEvent(IDE_Error);
		private CyvoLix.clsEPEvent eExit = new CyvoLix.clsEPEvent(IDE_Exit);
		private CyvoLix.clsEPEvent eTimeout = new CyvoLix.clsEPEvent(IDE_Timeout);
		private CyvoLix.clsEPEvent eMainWin = new CyvoLix.clsEPEvent(IDE_UIReady);
		private CyvoLix.clsEPEvent eMini = new CyvoLix.clsEPEvent(IDE_Mini);
		private CyvoLix.clsEPEvent eMaxi = new CyvoLix.clsEPEvent(IDE_Maxi);
		private CyvoLix.clsEPEvent eRestore = new CyvoLix.clsEPEvent(IDE_Restore);
		private CyvoLix.clsEPEvent eHide = new CyvoLix.clsEPEvent(IDE_Hide);
		private CyvoLix.clsEPEvent eShow = new CyvoLix.clsEPEvent(IDE_Show);

		/// <summary>
		/// Example: 102 maps to 2, the Exit event. 99 gives -1 and 110 gives -1, because 10 events
		/// give indexes 0 to 9.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int i = ID - IDE_Lauch;
			if(i<0 || i>=eventCount)
			{
				i= -1;
			}
			return i;
		}

		private CyvoLix.IEPUIDesigner grpOwner = null;

		/// <summary>
		/// The order must match EventNames and the IDE_ constants, because lookups by ID and by
		/// index both use these positions.
		/// </summary>
		private void initEvents()
		{
			EPevents[0] = eLaunch;
			EPevents[1] = eError;
			EPevents[2] = eExit;
			EPevents[3] = eTimeout;
			EPevents[4] = eMainWin;
			EPevents[5] = eMini;
			EPevents[6] = eMaxi;
			EPevents[7] = eRestore;
			EPevents[8] = eHide;
			EPevents[9] = eShow;
		}
		/// <summary>
		/// Out-of-range indexes are ignored, so the array keeps its ten entries.
		/// </summary>
		public void SetEventObject(int index, CyvoLix.IEvent ev)
		{
			if(index >= 0 && index < eventCount)
			{
				EPevents[index] = ev;
			}
		}

		public int getEventCount()
		{
			return eventCount;
		}
		public CyvoLix.IEvent getEventByIndex(int Index)
		{
			if(Index >= 0 && Index < EPevents.Length)
			{
				return EPevents[Index];
			}
			return null;
		}
		public CyvoLix.IEvent getEventByID(int eventID)
		{
			int i = EventIDtoIndex(eventID);
			if(i >= 0 && i < EPevents.Length)
			{
				return EPevents[i];
			}
			return null;
		}
		/// <summary>
		/// Names and descriptions come from the localized tables by index. Unknown IDs give an
		/// empty string.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int i = EventIDtoIndex(eventID);
			if(i >= 0 && i < EventNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)i);
			}
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			int i = EventIDtoIndex(eventID);
			if(i >= 0 && i < EventDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)i);
			}
			return "";
		}
		#endregion
 
		#region IObject methods
		/// <summary>
		/// Used in InitUIRes as the table name and default type text.
		/// </summary>
		private static string TYPENAME = "Execute";
		/// <summary>
		/// The getter returns localized entry 0. The setter writes the static field shared by all
		/// instances.
		/// </summary>
		public string StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType,0);
			}
			set
			{
				TYPENAME = value;
			}
		}
		const ushort CatID = 68;
		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,8);
			}
		}
		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}
		private static string sDesc = "Run other programs and control their behavior.";
		public string StaticDescription
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType,1);
			}
			set
			{
				sDesc = value;
			}
		}
		/// <summary>
		/// Default icon shared by all instances, loaded in the static constructor. A per-instance
		/// image set through ImageIcon takes precedence.
		/// </summary>
		private static Image DefImg = null;
		private System.Drawing.Image instImg = null;
		public Image ImageIcon
		{
			get
			{
				if(instImg != null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}
		/// <summary>
		/// The name is stored as property 0. A null value reads as an empty string, and setting it
		/// marks the performer changed.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object  o = propDescs[ID_Name].objProperty.getCoreValue();
				if(o == null)
					return "";
				return o.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				Changed = true;
			}
		}
		private int nID = 0;
		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}
		#endregion

		#region IEPSMD
		const short VERSION = 2;
		public short Version
		{
			get
			{
				return VERSION;
			}
		}
		private int nParentID = 0;
		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Reads the name through InstanceName, which turns a null name into an empty string, and
		/// stores that result back.
		/// </summary>
		public void setDefault()
		{
			string s = InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);
		}
		private bool bDirty = false;

		#region Property indices
		/// <summary>
		/// Property indices are positions in propDescs, PROPNames and the localized property
		/// tables, from 0 to 22.
		/// </summary>
		const short ID_Name = 0; 
		const short ID_File = 1; 
		const short ID_Param = 2; 
		const short ID_Forever = 3; 
		const short ID_Timeout = 4; 
		const short ID_AutoKill = 5; 
		const short ID_Priority = 6; 
		const short ID_Fail = 7; 
		const short ID_Error = 8; 
		const short ID_Exited = 9; 
		const short ID_Title = 10; 
		const short ID_ExitCode = 11; 
		const short ID_ExitTime = 12; 
		const short ID_StartTime = 13; 
		const short ID_MachineName = 14; 
		const short ID_PrcName = 15; 
		const short ID_Respond = 16; 
		const short ID_WinTimeout = 17;
		const short ID_WinCaption = 18;
		const short ID_Minimized = 19;
		const short ID_TopMost = 20;
		const short ID_Maximized = 21;
		const short ID_WatchState = 22;
		#endregion
		/// <summary>
		/// Must equal the number of ID_ constants, because the tables and the static loops are
		/// sized from it.
		/// </summary>
		const short PropertyCount = 23;
		/// <summary>
		/// Descriptors are per instance. Names and descriptions are static and shared.
		/// </summary>
		private clsPropertyDesc[] propDescs= new clsPropertyDesc[PropertyCount];
		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The performer name"; 
			PROPNames[ID_File] = "Filename"; 
			PROPDescs[ID_File] = "The full path and filename of the executable program."; 
			PROPNames[ID_Param] = "Parameters"; 
			PROPDescs[ID_Param] = "The command line parameters as a single string for launching the executable program."; 
			PROPNames[ID_Forever] = "WaitForever"; 
			PROPDescs[ID_Forever] = "If this property is set to True, then calling WaitForExit and WaitForIdle methods will not timeout while waiting. If this property is set to False, Timeout property indicates how much time the method will wait."; 
			PROPNames[ID_Timeout] = "Timeout"; 
			PROPDescs[ID_Timeout] = "If WaitForever property is False then the methods WaitForExit and WaitForIdle will use the value of this property as the timeout value in miliseconds."; 
			PROPNames[ID_AutoKill] = "AutoKill"; 
			PROPDescs[ID_AutoKill] = "If this property is set to True then calling Launch method will automatically kill the program launched previously by this performer. If this property is set to False then calling Launch method while a previously launched program is still running will bring the running program to front."; 
			PROPNames[ID_Priority] = "Priority"; 
			PROPDescs[ID_Priority] = "The priority of the process the program launched by this performer is associated."; 
			PROPNames[ID_Fail] = "Fail"; 
			PROPDescs[ID_Fail] = "Indicates whether the last operation failed or not."; 
			PROPNames[ID_Error] = "Error"; 
			PROPDescs[ID_Error] = "The error message for the last failed operation.";
			PROPNames[ID_Exited] = "Exited";
			PROPDescs[ID_Exited] = "Indicates whether the program launched by this performer has exited.";
			PROPNames[ID_Title] = "Title"; 
			PROPDescs[ID_Title] = "The title of the program launched by this performer.";
			PROPNames[ID_ExitCode] = "ExitCode"; 
			PROPDescs[ID_ExitCode] = "The value returned by the program launched by this performer when it terminates."; 
			PROPNames[ID_ExitTime] = "ExitTime"; 
			PROPDescs[ID_ExitTime] = "The time when the program launched by this performer terminates."; 
			PROPNames[ID_StartTime] = "StartTime"; 
			PROPDescs[ID_StartTime] = "The time when the program launched by this performer starts."; 
			PROPNames[ID_MachineName] = "MachineName"; 
			PROPDescs[ID_MachineName] = "The name of the computer the program launched by this performer is running on."; 
			PROPNames[ID_PrcName] = "PrcocessName"; 
			PROPDescs[ID_PrcName] = "The name of the process the program launched by this performer is associated."; 
			PROPNames[ID_Respond] = "Responding"; 
			PROPDescs[ID_Respond] = "Indicates whether the user interface is responding for the process the program launched by this performer is associated."; 
			PROPNames[ID_WinTimeout] = "LaunchTimeout"; 
			PROPDescs[ID_WinTimeout] = "The time, in seconds, before Timeout event is fired when the main window of the external program launched by this performer cannot be found. The main window of the program must be found for this performer to control the program. An external program may need some time to prepare the main window. Set this property to be large enough to allow the external program to fully prepare the main window."; 
			PROPNames[ID_WinCaption] = "FindByCaption"; 
			PROPDescs[ID_WinCaption] = "If this performer cannot detect the main window of the program lauched by it, it will try to find a window with caption equal to this property. If you know the caption of the main window of the program, you may put it here to make sure this performer can find the main window. This performer must find the main window in order to control the program."; 
			PROPNames[ID_Minimized] = "Minimized"; 
			PROPDescs[ID_Minimized] = "Indicates the main window of the external program is minimized or not."; 
			PROPNames[ID_TopMost] = "TopMost"; 
			PROPDescs[ID_TopMost] = "If this property is set to True then this performer will try to make the external program stay on top of other windows after launching it."; 
			PROPNames[ID_Maximized] = "Maximized"; 
			PROPDescs[ID_Maximized] = "Indicates the main window of the external program is maximized or not."; 
			PROPNames[ID_WatchState] = "WatchState"; 
			PROPDescs[ID_WatchState] = "If this property is set to True then Minimized event will be fired when the main window of the program is minimized and the Maximized event will be fired when the main is maximized."; 
		}
		
		/// <summary>
		/// Builds every descriptor with its default. Defaults include WaitForever true, Timeout 0
		/// ms, AutoKill false, LaunchTimeout 10 and WatchState true. The read-only flags mark
		/// values that only the indexer fills from the running process.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name,false,"");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;
			propDescs[ID_File] = new clsPropRunData1Desc(ID_File,false,"");
			propDescs[ID_Param] = new clsPropRunData1Desc(ID_Param,false,"");
			propDescs[ID_Forever] = new clsPropBoolDesc(ID_Forever,false,true);
			// Timeout is in milliseconds. Used with WaitForever set to false, the default 0 makes
			// the wait actions return at once.
			propDescs[ID_Timeout] = new clsPropertyDesc(ID_Timeout,false,0);
			propDescs[ID_AutoKill] = new clsPropBoolDesc(ID_AutoKill,false,false);
			propDescs[ID_Priority] = new PropProcessPriorityDesc(ID_Priority,false,0);
			propDescs[ID_Fail] = new clsPropBoolDesc(ID_Fail,false,false);
			propDescs[ID_Fail].bReadOnly = true;
			propDescs[ID_Fail].bRuntimeReadOnly = true;
			propDescs[ID_Error] = new clsPropertyDesc(ID_Error,false,"");
			propDescs[ID_Error].bRuntimeReadOnly = true;
			propDescs[ID_Error].bReadOnly = true;
			
			propDescs[ID_Exited] = new clsPropBoolDesc(ID_Exited,false,false);
			propDescs[ID_Exited].bReadOnly = true;
			propDescs[ID_Exited].bRuntimeReadOnly = true;
			propDescs[ID_Title] = new clsPropertyDesc(ID_Title,false,"");
			propDescs[ID_Title].bRuntimeReadOnly = true;
			propDescs[ID_Title].bReadOnly = true;
			propDescs[ID_ExitCode] = new clsPropertyDesc(ID_ExitCode,false,0);
			propDescs[ID_ExitCode].bRuntimeReadOnly = true;
			propDescs[ID_ExitCode].bReadOnly = true;
			// ExitTime and StartTime start as the construction time. The indexer replaces ExitTime
			// only once the process has exited, and StartTime only while a process exists.
			propDescs[ID_ExitTime] = new clsPropertyDesc(ID_ExitTime,false,System.DateTime.Now);
			propDescs[ID_ExitTime].bRuntimeReadOnly = true;
			propDescs[ID_ExitTime].bReadOnly = true;
			propDescs[ID_StartTime] = new clsPropertyDesc(ID_StartTime,false,System.DateTime.Now);
			propDescs[ID_StartTime].bRuntimeReadOnly = true;
			propDescs[ID_StartTime].bReadOnly = true;
			propDescs[ID_MachineName] = new clsPropertyDesc(ID_MachineName,false,"");
			propDescs[ID_MachineName].bRuntimeReadOnly = true;
			propDescs[ID_MachineName].bReadOnly = true;
			propDescs[ID_PrcName] = new clsPropertyDesc(ID_PrcName,false,"");
			propDescs[ID_PrcName].bRuntimeReadOnly = true;
			propDescs[ID_PrcName].bReadOnly = true;
			propDescs[ID_Respond] =  new clsPropBoolDesc(ID_Respond,false,false);
			propDescs[ID_Respond].bReadOnly = true;
			propDescs[ID_Respond].bRuntimeReadOnly = true;
			propDescs[ID_WinTimeout] = new clsPropertyDesc(ID_WinTimeout,false,10); //10 seconds
			propDescs[ID_WinCaption] = new clsPropRunData1Desc(ID_WinCaption,false,"");
			propDescs[ID_Minimized] = new clsPropBoolDesc(ID_Minimized,false,false);
			propDescs[ID_Minimized].bRuntimeReadOnly = true;
			propDescs[ID_Minimized].bReadOnly = true;
			propDescs[ID_TopMost] = new clsPropBoolDesc(ID_TopMost,false,false);
			propDescs[ID_Maximized] = new clsPropBoolDesc(ID_Maximized,false,false);
			propDescs[ID_Maximized].bRuntimeReadOnly = true;
			propDescs[ID_Maximized].bReadOnly = true;
			propDescs[ID_WatchState] = new clsPropBoolDesc(ID_WatchState,false,true);
			clsProperty.AssignOwner(this);
		}
		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}
		public string GetPropertyName(int index)
		{
			if(index >=0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
			}
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if(index >=0 && index < PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			}
			return "";
		}
		/// <summary>
		/// Reading through the indexer refreshes live values into the descriptor first, so a read
		/// has side effects. Example: reading Exited calls exited, which may clear a stale
		/// hwndMain. ExitCode reads 0 until the process has exited.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc p = null;
				if(index >=0 && index < propDescs.Length)
				{
					p = propDescs[index];
					switch(index)
					{
						case ID_Exited:
							p.objProperty.setProperty(exited());
							break;
						case ID_Title:
							if(prc == null)
								p.objProperty.setProperty("");
							else
								p.objProperty.setProperty(prc.MainWindowTitle);
							break;
						case ID_ExitCode:
							if(prc == null)
								p.objProperty.setProperty(0);
							else if(prc.HasExited)
								p.objProperty.setProperty(prc.ExitCode);
							else
								p.objProperty.setProperty(0);
							break;
						case ID_ExitTime:
							if(prc != null)
							{
								if(prc.HasExited)
								{
									p.objProperty.setProperty(prc.ExitTime);
								}
							}
							break;
						case ID_StartTime:
							if(prc != null)
							{
								p.objProperty.setProperty(prc.StartTime);
							}
							break;
						case ID_MachineName:
							if(prc == null)
								p.objProperty.setProperty("");
							else
								p.objProperty.setProperty(prc.MachineName);
							break;
						case ID_PrcName:
							if(prc == null)
								p.objProperty.setProperty("");
							else if(prc.HasExited)
								// An exited process no longer gives its name: that of the program file.
								p.objProperty.setProperty(Path.GetFileNameWithoutExtension(prc.StartInfo.FileName));
							else
								p.objProperty.setProperty(prc.ProcessName);
							break;
						case ID_Respond:
							if(prc == null)
								p.objProperty.setProperty(false);
							else
								p.objProperty.setProperty(prc.Responding);
							break;
						// Minimized and Maximized reflect nWinState, which only
						// CheckMainWindowState and launchPrc change. Without WatchState they show
						// the state last recorded.
						case ID_Minimized:
							p.objProperty.setProperty(nWinState == SW_SHOWMINIMIZED);
							break;
						case ID_Maximized:
							p.objProperty.setProperty(nWinState == SW_SHOWMAXIMIZED);
							break;
					}
				}
				return p;
			}
		}
		/// <summary>
		/// Returns the descriptor without the live refresh the indexer does.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs != null)
			{
				if(index >= 0 && index < propDescs.Length)
				{
					return propDescs[index];
				}
			}
			return null;
		}
		/// <summary>
		/// Any valid index only marks the performer changed, and bReload is left as it was.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index >=0 && index < PropertyCount)
			{
				try
				{
					Changed = true;
				}
				catch{}
			}
		}
		/// <summary>
		/// In run mode the setter is ignored, so runtime changes never mark the design as dirty.
		/// </summary>
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if(!clsAppGlobals.RunMode)
				{
					bDirty = value;
				}
			}
		}
		/// <summary>
		/// Multi-valued properties are set by key. OnPropertyChange runs only when the property
		/// store reports that it accepted the value.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if(index >=0 && index < PropertyCount)
			{
				bool b = false;
				if(propDescs[index].objProperty.IsMultipleValued())
				{
					b = propDescs[index].objProperty.setProperty(key,oValue);
				}
				else
				{
					b = propDescs[index].objProperty.setProperty(oValue);
				}
				if(b)
				{
					bool bLoad = false;
					(this as IProperties).OnPropertyChange(index,oValue,ref bLoad);
				}
			}
		}
		/// <summary>
		/// Goes through the indexer, so live process values are refreshed before being returned.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc d = (this as CyvoLix.IProperties)[index];
			if(d != null)
			{
				if(d.objProperty.IsMultipleValued())
				{
					return d.objProperty.getCoreValue(key);
				}
				else
				{
					return d.objProperty.getCoreValue();
				}
			}
			return null;
		}
		#endregion

		#region deserialization
		/// <summary>
		/// Init runs first so the descriptors exist before the serializer loads the saved values
		/// into them.
		/// </summary>
		protected Execute(SerializationInfo info,StreamingContext context)
		{
			Init();
			clsPerformerSerializer ps = new clsPerformerSerializer(this);
			ps.Load(info,context);
			object nv = ps.VERSION;
		}

		/// <summary>
		/// Replays a change notification for every property except Name at index 0. The
		/// notifications only mark the performer changed, which has no effect in run mode.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bLoad = false;
				for(int i=1; i<PropertyCount; i++)
				{
					(this as IProperties).OnPropertyChange(i,null,ref bLoad);
				}
			}
			catch{}
		}
		public void setRunData(string dataName,object data)
		{
		}
		public object getRunData(string dataName)
		{
			return null;
		}
		#endregion

		#region serialization
		/// <summary>
		/// Both directions of a mode switch close the helper form and end any launched program.
		/// </summary>
		public void OnModeChange(bool bRun)
		{
			OnClosing();
		}

		public void OnClosing()
		{
			// The form is closed and set to null before clear, so killPrc inside clear skips
			// StopTimer. The next launch creates a new form.
			if(frmThread != null)
			{
				frmThread.Close();
				frmThread = null;
			}
			clear();
		}
		public void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			clsPerformerSerializer ps = new clsPerformerSerializer(this);
			ps.Save(info,context);
		}
		#endregion

		public void OnRebindData()
		{
		}
		public CyvoLix.IEPUIDesigner GroupOwner
		{
			get
			{
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}
		}
		#region initialization
		/// <summary>
		/// Order matters: InitUIRes copies PROPNames, EventNames and the objMethods names. Those
		/// arrays must be filled first, or objMethods[i] would be null at the copy.
		/// </summary>
		static Execute()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (System.Drawing.Image)(resources.GetObject("picExe.Image"));
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		public Execute()
		{
			Init();
		}
		/// <summary>
		/// Shared by both constructors. Descriptors are built before the events are placed in
		/// EPevents.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		#endregion

		#region UI texts
		/// <summary>
		/// Seven localized text tables shared by all instances, built once in InitUIRes and
		/// returned by GetUITexts.
		/// </summary>
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;
		private static void InitUIRes()
		{
			// Two entries: 0 is the type name and 1 is the description.
			objUIType = new clsUIMessages((ushort)2,CatID,TYPENAME,0,TYPENAME);
			objUIType.SetDefault(0,TYPENAME);
			objUIType.SetDefault(1,sDesc);

			// The table of property names is based at 100. The other tables use 300,
			// 600, 800, 1000 and 1200, so each range of 200 must hold its count of entries.
			objUIProperty = new clsUIMessages((ushort)PropertyCount,CatID,TYPENAME,100,"Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount,CatID,TYPENAME,300,"Property descriptions");
			// Copies the default text into the localized tables by the same index the getters use.
			for(ushort i=0; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i,PROPNames[i]);
				objUIPropertyDesc.SetDefault(i,PROPDescs[i]);
			}

			objUIEvent = new clsUIMessages((ushort)eventCount,CatID,TYPENAME,600,"Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount,CatID,TYPENAME,800,"Event descriptions");
			for(ushort i=0; i<eventCount; i++)
			{
				objUIEvent.SetDefault(i,EventNames[i]);
				objUIEventDesc.SetDefault(i,EventDescs[i]);
			}
			
			objUIMethod = new clsUIMessages((ushort)MethodCount,CatID,TYPENAME,1000,"Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount,CatID,TYPENAME,1200,"Method descriptions");
			for(ushort i=0; i<MethodCount; i++)
			{
				objUIMethod.SetDefault(i,objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,objMethods[i].MethodDesc);
			}
		}
		/// <summary>
		/// Returns the seven tables in a fixed order: type, properties, property descriptions,
		/// events, event descriptions, methods and method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] objUITexts = new IUIText[7];
			objUITexts[0] = objUIType;
			objUITexts[1] = objUIProperty;
			objUITexts[2] = objUIPropertyDesc;
			objUITexts[3] = objUIEvent;
			objUITexts[4] = objUIEventDesc;
			objUITexts[5] = objUIMethod;
			objUITexts[6] = objUIMethodDesc;
			return objUITexts;
		}
		#endregion
		#region distribution
		/// <summary>
		/// Names the native library that DLLGetWindowState is imported from, so it is shipped with
		/// the application.
		/// </summary>
		public string DistributionFiles()
		{
			return "InstallLib.dll";
		}

		#endregion
	}
}
