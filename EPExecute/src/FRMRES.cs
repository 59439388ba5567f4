/*
 * Shows a borderless 16x16 image form, hidden from the taskbar, whose one-second timer polls the
 * owning Execute object. Which check runs on each tick depends on TimerID; exeOwner must be set
 * before the timer starts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EPExecute
{
	/// <summary>
	/// Summary description for FRMRES.
	/// </summary>
	public class FRMRES : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picExe;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		public Execute exeOwner=null;
		public int     TimerID=0;

		public FRMRES()
		{
			InitializeComponent();

		}
		public void StartTimer()
		{
			this.timer1.Enabled = true;
			TimerID = 0;
		}
		/// <summary>
		/// Passing true halts polling. Passing false keeps the timer running but switches each tick
		/// from CheckMainWindow to CheckMainWindowState; StartTimer switches it back.
		/// </summary>
		public void StopTimer(bool bStop)
		{
			if(bStop)
			{
				this.timer1.Enabled = false;
			}else{
				TimerID = 1;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picExe = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// picExe
			// 
			this.picExe.Image = ((System.Drawing.Image)(resources.GetObject("picExe.Image")));
			this.picExe.Location = new System.Drawing.Point(24, 32);
			this.picExe.Name = "picExe";
			this.picExe.Size = new System.Drawing.Size(16, 16);
			this.picExe.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picExe.TabIndex = 0;
			this.picExe.TabStop = false;
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(16, 16);
			this.Controls.Add(this.picExe);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources-Exe";
			this.ResumeLayout(false);

		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(TimerID == 0)
			{	// 時間監視
				exeOwner.CheckMainWindow();
			}else{	// ウインドウ状態監視
				exeOwner.CheckMainWindowState();
			}
		}
	}
}
