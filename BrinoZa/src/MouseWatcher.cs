/*
 * Ties a native hook in ss.dll to a hidden frmMouseWatcher form. SetWatcher gives the form the
 * screen saver callbacks, starts its timer, and passes the form's window handle to the hook.
 * ShutDown removes the hook, closes the form and sets frm to null. After that, SetWatcher and
 * WaitMinutes have no form to use.
 */
using System;
using System.Runtime.InteropServices;

namespace BrinoZa
{
	public class MouseWatcher
	{
		public delegate void SSNotify();
		public delegate void SSShowPage(int nWeekDay, int nHour);

		private frmMouseWatcher frm = new frmMouseWatcher();		

		[DllImport("ss.dll")]
		protected static extern int fnSetHook(IntPtr hCallBack);
		[DllImport("ss.dll")]
		protected static extern void fnUnHook();
		[DllImport("ss.dll")]
		protected static extern int fnHookOn();
		[DllImport("ss.dll")]
		protected static extern void testCallBack();

		public bool CanContinue = true;
		/// <summary>
		/// Showing and then hiding the form makes it create its window, so the form has a Handle
		/// for the hook.
		/// </summary>
		public MouseWatcher() {
			frm.Watcher = this;
			frm.Show();
			frm.Hide();
		}

		~MouseWatcher() {
			ShutDown();
		}

		public bool ScreenSaverOn {
			get {
				if (frm==null || frm.IsDisposed) return false;
				return frm.ScreenSaverOn;
			}
		}

		public void ShutDown() {
			UnsetWatcher();
			if (frm!=null) {
				if (!frm.IsDisposed) {
					frm.Close();
				}
				frm = null;
			}
			// Shut down once: the finalizer would unhook (the hook is global) whichever watcher
			// hooked since, and close no form, from the GC thread.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The result is whatever fnSetHook returns for the form's handle.
		/// </summary>
		public int SetWatcher(SSNotify fnBeforeOn, SSNotify fnAfterOn, SSNotify fnBeforeOff,
					SSNotify fnAfterOff, SSShowPage onShowPage) {
			frm.BeforeSSOn = fnBeforeOn;
			frm.AfterSSOn = fnAfterOn;
			frm.BeforeSSOff = fnBeforeOff;
			frm.AfterSSOff = fnAfterOff;
			frm.OnShowPage = onShowPage;
			frm.EnableTime();
			return fnSetHook(frm.Handle);
		}
		/// <summary>
		/// fnUnHook runs even when the form is already gone.
		/// </summary>
		public void UnsetWatcher() {
			if (frm!=null && !frm.IsDisposed) {
				frm.DisableTime();
			}
			fnUnHook();
		}

		public bool IsHooked() {		
			return (fnHookOn()!=0);
		}

		public int WaitMinutes {
			get {
				return frm.WaitMinute;
			}
			set {
				frm.WaitMinute = value;
			}
		}

		public void Test() {
			if (frm!=null && !frm.IsDisposed) {
				frm.Test();
			}
			
		}

		public void TestCallBack() {
			testCallBack();
		}
	}
}
