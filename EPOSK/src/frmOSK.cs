/*
 * Host window for the embedded keyboard: a fixed tool window without control box or taskbar entry.
 * Its hidden picture box holds the image that OnScreenKeys also loads as its default icon, and its
 * Paint handler makes the embedded child window redraw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace EPOSK
{
	/// <summary>
	/// Summary description for frmOSK.
	/// </summary>
	public class frmOSK : System.Windows.Forms.Form
	{
		#region Class Library Wapper
		[DllImport("user32.Dll", EntryPoint="InvalidateRect")]public static extern bool InvalidateRect(IntPtr hWnd, int pr,bool  b);
		#endregion

		private PictureBox picOSK;
		private System.ComponentModel.Container components = null;
		public IntPtr hWndOSK = IntPtr.Zero;
		public frmOSK()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmOSK));
			this.picOSK = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picOSK
			// 			
			this.picOSK.Image = ((System.Drawing.Image)(resources.GetObject("picOSK.Image")));
			this.picOSK.Location = new System.Drawing.Point(23, 25);
			this.picOSK.Name = "picOSK";
			this.picOSK.Size = new System.Drawing.Size(16, 16);
			this.picOSK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picOSK.TabIndex = 0;
			this.picOSK.TabStop = false;
			this.picOSK.Visible = false;
			// 
			// frmOSK
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(44, 11);
			this.ControlBox = false;
			this.Controls.Add(this.picOSK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOSK";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Lorvaza Keyboard";
			this.TopMost = true;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmOSK_Paint);
			this.ResumeLayout(false);

		}

		private void frmOSK_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Each repaint of the host invalidates the whole child window (null rectangle, erase
			// on), so the child redraws with it.
			if(this.hWndOSK!=IntPtr.Zero)
				InvalidateRect(this.hWndOSK,0,true);
		}
	}
}
