using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A cover laid over a split window while its divider is dragged. With mouse capture it hands
	/// each move of the left button to the owner and draws the divider at the mouse; when the
	/// button is let go it hides and tells the owner the drag is over.
	/// </summary>
	public class FRMTCover : Form
	{
		private IWndSplit owner;
		private int xLine = -1;

		public FRMTCover(IWndSplit splitOwner)
		{
			owner = splitOwner;
			FormBorderStyle = FormBorderStyle.None;
			ControlBox = false;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "";
			Cursor = Cursors.VSplit;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			xLine = -1;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left && Visible)
			{
				if (owner != null)
					owner.SplitMouseMove(this, e);
				if (xLine != e.X)
				{
					xLine = e.X;
					Invalidate();
				}
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Capture = false;
			Hide();
			if (owner != null)
				owner.SplitFinish();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			if (xLine >= 0)
				e.Graphics.DrawLine(Pens.Black, xLine, 0, xLine, Height);
		}
	}
}
