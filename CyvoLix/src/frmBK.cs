/*
 * Covers a designed control with a borderless form at 30 percent opacity, owned by the control's
 * EPForm. It forwards the clicks, key and mouse events it receives to that control when the
 * control implements ICoveredControl. Once a control designer is attached, a mouse move hands
 * mouse capture to the designer's selector drag box and hides the cover. Visibility follows
 * application-minimise notifications and the owning page's window-state changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for frmBK.
	/// </summary>
	public class frmBK : System.Windows.Forms.Form
	{
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		protected Control ctrlOwner = null;
		protected clsControlDesigner ctrlDesigner = null;

		public frmBK()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The handler sits on a static event and can still be called after this form is
			// disposed, which is why it checks IsDisposed.
			clsEPDesignTools.OnNotifyAppMinimize += new EventHandler(clsEPDesignTools_OnNotifyAppMinimize);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// frmBK
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBK";
			this.Opacity = 0.3;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		}

		/// <summary>
		/// Only when the control's form is an EPForm does the cover become owned by it and follow
		/// its window-state events; a null FindForm result fails the is test, leaving just the
		/// forwarding target set.
		/// </summary>
		public void SetCoverOwner( System.Windows.Forms.Control c )
		{
			this.ctrlOwner = c;
			Control clnc = c.FindForm();
			if (clnc is EPForm)
			{
				((EPForm)clnc).OnPageWindowStateChange += new fnPageWindowStateChange(f_OnPageWindowStateChange);
				this.Owner = clnc as Form;
			}
		}
		public void SetControlDesigner(clsControlDesigner ctrlDesigner0)
		{
			this.ctrlDesigner = ctrlDesigner0;
		}

		protected override void OnClick(EventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				// An owner that does not implement ICoveredControl receives nothing, so the cover
				// swallows the event; every forwarding override below follows this pattern.
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateClick(e);
				} 
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateKeyDown(e);
				} 
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateKeyUp(e);
				} 
			}
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateMouseDown(e);
				} 
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateMouseEnter(e);
				} 
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateMouseHover(e);
				} 
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateMouseLeave(e);
				} 
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateMouseMove(e);
				} 
			}
			// Runs on every mouse move, pressed button or not, after forwarding; capture moves to
			// the selector's FRMbox so the drag continues there once the cover hides.
			if (ctrlDesigner!=null)
			{
				this.ctrlDesigner.frmSelector.frmbox.Capture = true;
				this.Hide();
			} 
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateMouseUp(e);
				} 
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			if (this.ctrlOwner!=null)
			{
				ICoveredControl ICC = this.ctrlOwner as ICoveredControl;
				if(ICC!=null)
				{
					ICC.SimulateDoubleClick(e);
				} 
			}
		}

		private void clsEPDesignTools_OnNotifyAppMinimize(object sender, EventArgs e)
		{
			if(!IsDisposed && Enabled)
			{
				// clsProperty.ToBool turns the sender into the minimised flag: true hides the
				// cover, false shows it again; disabled covers ignore it.
				if (clsProperty.ToBool(sender))
					this.Visible  = false;
				else
					this.Visible = true;
			}
		}

		private void f_OnPageWindowStateChange(System.Windows.Forms.Form frmOwner, bool ChildVisible)
		{
			if(!IsDisposed && Enabled)
			{
				// ChildVisible is mirrored directly, so the cover hides and shows with the page.
				this.Visible = ChildVisible;
			}
		}
	}
}
