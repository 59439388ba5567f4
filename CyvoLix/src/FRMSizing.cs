using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The rubber band of a selection on a page. Shown at the point where the drag started and
	/// given mouse capture, it stretches from that point to the mouse; when the button is let go
	/// it hides and reports its screen rectangle through OnFinish.
	/// </summary>
	public class FRMSizing : Form
	{
		public event MoveSizeFinish OnFinish;
		private int x0 = 0;
		private int y0 = 0;
		private static Pen m_pen = null;

		public FRMSizing()
		{
			FormBorderStyle = FormBorderStyle.None;
			ControlBox = false;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			Text = "";
			BackColor = Color.White;
			// Only the outline is meant to be seen; where the system cannot key out the back
			// colour the band is drawn half transparent.
			TransparencyKey = BackColor;
			Opacity = 0.5;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			if (m_pen == null)
			{
				m_pen = new Pen(Color.Black, 1);
				m_pen.DashStyle = DashStyle.Dot;
			}
		}
		/// <summary>
		/// The screen point where the drag started, the fixed corner of the band.
		/// </summary>
		public void setStartingPoint(int x, int y)
		{
			x0 = x;
			y0 = y;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (Visible && e.Button == MouseButtons.Left)
			{
				Point p = Control.MousePosition;
				Rectangle r = Rectangle.FromLTRB(Math.Min(x0, p.X), Math.Min(y0, p.Y), Math.Max(x0, p.X) + 1, Math.Max(y0, p.Y) + 1);
				if (r != Bounds)
				{
					Bounds = r;
					Invalidate();
				}
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Capture = false;
			Hide();
			if (OnFinish != null)
				OnFinish(this, new EventArgsSizing(Left, Top, Width, Height, enumMoveType.Activator, false));
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawRectangle(m_pen, 0, 0, Width - 1, Height - 1);
		}
	}
}
