/*
 * Turns mouse inactivity into a screen-saver session. A 3-second timer counts ticks, and any mouse
 * movement over the form resets the count. When the count reaches nWait, a modal dlgAskKSS dialog
 * asks for confirmation. On OK, the form fires the on callbacks, reports the current weekday and
 * half-hour slot through OnShowPage, and sets the on state, provided Watcher.CanContinue allows
 * it. While on, ticks only report slot changes, and movement runs the off callbacks. bWorking
 * keeps ticks and movement from re-entering these sequences, and Watcher must be assigned before
 * either runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyvoLix;

namespace BrinoZa
{
	public class frmMouseWatcher : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		public MouseWatcher.SSNotify BeforeSSOn = null;
		public MouseWatcher.SSNotify AfterSSOn = null;
		public MouseWatcher.SSNotify BeforeSSOff = null;
		public MouseWatcher.SSNotify AfterSSOff = null;
		public MouseWatcher.SSShowPage OnShowPage = null;
		private System.Windows.Forms.Timer timer1;

		private bool bSSon = false;
		private int nCount = 0;
		/// <summary>
		/// 20 ticks of the 3000 ms timer make 60 seconds.
		/// </summary>
		private int nWait = 20; // 1 MIN
		private int nWeekDay = 0;
		private int nHour = 0;
		private bool bWorking = false;
		public MouseWatcher Watcher = null;
		private dlgAskKSS dlg = null;

		protected fnSimpleNotify delegateResetCount = null;
		public frmMouseWatcher()
		{
			InitializeComponent();
			delegateResetCount = new fnSimpleNotify(resetCount);

		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows.Forms generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			timer1 = new System.Windows.Forms.Timer(components);
			this.ClientSize = new System.Drawing.Size(24, 17);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmMouseWatcher";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "frmMouseWatcher";
			timer1.Interval = 3000;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmMouseWatcher_MouseMove);
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

		}
		#endregion
		private void resetCount()
		{
			this.nCount = 0;
		}
		/// <summary>
		/// If Watcher.CanContinue is false after BeforeSSOff, bSSon stays true and AfterSSOff is
		/// skipped.
		/// </summary>
		private void frmMouseWatcher_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			nCount = 0;
			if (bSSon == true)
			{
				if (bWorking == false)
				{
					bWorking = true;
					if (this.BeforeSSOff != null)
						this.BeforeSSOff();
					if (this.Watcher.CanContinue == true)
					{
						this.bSSon = false;
						if (this.AfterSSOff != null)
							this.AfterSSOff();
					}
					bWorking = false;
				}
			}
			else
			{
				// dlg is non-null only while the ask dialog is open, so movement during it cancels
				// the prompt.
				if (bWorking == true)
				{
					if (this.dlg != null)
					{
						this.dlg.DialogResult = DialogResult.Cancel;
						this.dlg.Close();
					}
				}
			}


		}
		public void EnableTime()
		{
			this.timer1.Enabled = true;
		}
		public void DisableTime()
		{
			this.timer1.Enabled = false;
		}
		public void Test()
		{
			// Putting the count at the threshold makes this direct tick call show the dialog at
			// once.
			this.nCount = this.nWait;
			this.timer1_Tick(null, null);
		}
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (bWorking == false)
			{
				if (bSSon == true)
				{
					DateTime time = DateTime.Now;
					int wd = (int)time.DayOfWeek;
					// Half-hour slot index from 0 to 47. For example, 14:45 gives 28 + 1 = 29.
					int half = time.Hour*2;
					if (time.Minute >= 30) half++;
					if (wd != nWeekDay || half != nHour)
					{
						nWeekDay = wd;
						nHour = half;
						if (this.OnShowPage != null)
							this.OnShowPage(nWeekDay, nHour);
					}
					// While on, the idle count is not advanced.
					return;
				}
				nCount++;
				if (nCount >= nWait)
				{
					bWorking = true;
					nCount = 0;
                    dlg = new dlgAskKSS();
					if (clsAppGlobals.ShowModule(dlg, null) == DialogResult.OK)
					{
						dlg = null;

						// Get time and schedule
						DateTime time = DateTime.Now;
						nWeekDay = (int)time.DayOfWeek;
						nHour = time.Hour*2;
						if (time.Minute >= 30) nHour++;

						if (this.BeforeSSOn != null)
							this.BeforeSSOn();
						if (this.Watcher.CanContinue == true)
						{
							if (this.OnShowPage != null)
								this.OnShowPage(nWeekDay, nHour);
							if (this.AfterSSOn != null)
								this.AfterSSOn();
							bSSon = true;
						}
					}
					else
						dlg = null;
					bWorking = false;
				}
			}
		}
		public int WaitMinute
		{
			get
			{
				// The getter uses integer division, so nWait of 50 ticks reads as 2 minutes.
				return nWait/20;
			}
			set
			{
				nWait = value*20;
				// A value of 5 gives 100 ticks. Values of 0 or less are raised to 20 ticks, which
				// is one minute.
				if (nWait < 20) nWait = 20;
			}
		}
        public bool ScreenSaverOn
        {
            get { return bSSon; }
        }
	}
}
