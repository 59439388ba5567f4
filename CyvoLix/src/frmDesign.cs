using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The stand-in of a performer that cannot be designed directly (an ActiveX player, say): a
	/// window over it that shows its name and takes the mouse and key input for the designer.
	/// SetOwner makes it a child window of the performer's container, at the performer's bounds;
	/// SetOwner2 makes it a window of its own over the performer, owned by its form.
	/// </summary>
	public class frmDesign : Form
	{
		private Control ctrlOwner = null;

		public frmDesign()
		{
			FormBorderStyle = FormBorderStyle.None;
			ControlBox = false;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "";
			BackColor = SystemColors.ControlDark;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}
		public Control CoveredControl
		{
			get { return ctrlOwner; }
		}
		public void SetOwner(Control c)
		{
			ctrlOwner = c;
			TopLevel = false;
			if (c != null && c.Parent != null)
			{
				Parent = c.Parent;
				Bounds = c.Bounds;
				BringToFront();
			}
		}
		public void SetOwner2(Control c)
		{
			ctrlOwner = c;
			if (c == null)
				return;
			Form f = c.FindForm();
			if (f != null && f.TopLevel && f != this)
				Owner = f;
			if (c.Parent != null)
				Bounds = c.Parent.RectangleToScreen(c.Bounds);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
			Iepid id = ctrlOwner as Iepid;
			if (id == null)
				return;
			int x = 4;
			Image img = null;
			try
			{
				img = id.ImageIcon;
			}
			catch
			{
			}
			if (img != null)
			{
				g.DrawImage(img, 4, 4, 16, 16);
				x = 24;
			}
			g.DrawString(id.InstanceName, Font, Brushes.Black, x, 5);
		}
	}
}
