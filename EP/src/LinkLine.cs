using System;
using System.Drawing;
using System.Windows.Forms;

namespace EP
{
	/// <summary>
	/// A link of the application map: an arrow from the centre of objStart to the centre of
	/// objEnd, with a dot at its start, following the two objects as they move. destList holds
	/// the events whose actions the link stands for.
	/// </summary>
	public class LinkLine
	{
		public MapObject objStart = null;
		public MapObject objEnd = null;
		public MapDestList destList = new MapDestList();
		public event EventHandler OnDrawMouseDown = null;

		protected Control Owner = null;
		protected double px0, py0, px1, py1;
		protected double x0, y0, x1, y1, ht;
		protected int xStart, yStart, xEnd, yEnd;
		protected int dotSize = 6;
		protected Pen pen = new Pen(Color.Blue, 1);
		protected Brush br = Brushes.Blue;
		protected Point[] pts = new Point[3];
		private bool bHighlighted = false;
		private int nShift = 0, dx = 0, dy = 0;

		public virtual bool Highlighted
		{
			get { return bHighlighted; }
			set
			{
				bHighlighted = value;
				pen = new Pen(value ? Color.Red : Color.Blue, value ? 2 : 1);
				br = value ? Brushes.Red : Brushes.Blue;
				if (Owner != null && !Owner.IsDisposed)
					Owner.Invalidate();
			}
		}
		public void SetDrawOwner(Form frm)
		{
			Owner = frm;
		}
		public void AssignMapObjects(MapObject source, MapObject dest)
		{
			objStart = source;
			objEnd = dest;
			source.Move += new EventHandler(obj_Move);
			dest.Move += new EventHandler(obj_Move);
			OnOwnerScroll();
		}
		/// <summary>
		/// Takes the ends again from where the two objects are now.
		/// </summary>
		public void OnOwnerScroll()
		{
			px0 = objStart.Left + objStart.Width / 2;
			py0 = objStart.Top + objStart.Height / 2;
			SetEnd(objEnd.Left + objEnd.Width / 2, objEnd.Top + objEnd.Height / 2);
		}
		public int OffsetX
		{
			set { dx = value; Calculate(); }
		}
		public int OffsetY
		{
			set { dy = value; Calculate(); }
		}
		public virtual void SetEnd(double x, double y)
		{
			px1 = x;
			py1 = y;
			Calculate();
		}
		/// <summary>
		/// Moves the link aside, so that it and the link in the other direction are both seen.
		/// </summary>
		public virtual void Shift()
		{
			nShift = 6;
			Calculate();
		}
		/// <summary>
		/// The drawn points: the ends cut back to the objects' borders (16 pixels), moved aside by
		/// the shift and by the offsets, and the arrow head at the end.
		/// </summary>
		protected virtual void Calculate()
		{
			double vx = px1 - px0, vy = py1 - py0;
			double len = Math.Sqrt(vx * vx + vy * vy);
			double ux = len > 0 ? vx / len : 0, uy = len > 0 ? vy / len : 1;
			double cut = len > 40 ? 16 : 0;
			x0 = px0 + ux * cut - uy * nShift + dx;
			y0 = py0 + uy * cut + ux * nShift + dy;
			x1 = px1 - ux * cut - uy * nShift + dx;
			y1 = py1 - uy * cut + ux * nShift + dy;
			xStart = (int)x0;
			yStart = (int)y0;
			xEnd = (int)x1;
			yEnd = (int)y1;
			pts[0] = new Point(xEnd, yEnd);
			pts[1] = new Point((int)(x1 - ux * 10 - uy * 4), (int)(y1 - uy * 10 + ux * 4));
			pts[2] = new Point((int)(x1 - ux * 10 + uy * 4), (int)(y1 - uy * 10 - ux * 4));
		}
		public virtual void Draw(Graphics g)
		{
			g.DrawLine(pen, xStart, yStart, xEnd, yEnd);
			g.FillPolygon(br, pts);
			g.FillEllipse(br, xStart - dotSize / 2, yStart - dotSize / 2, dotSize, dotSize);
		}
		/// <summary>
		/// True within 3 pixels of the line.
		/// </summary>
		public virtual bool HitTest(int x, int y)
		{
			double vx = x1 - x0, vy = y1 - y0;
			double l2 = vx * vx + vy * vy;
			double t = l2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - x0) * vx + (y - y0) * vy) / l2));
			double ex = x0 + t * vx - x, ey = y0 + t * vy - y;
			ht = ex * ex + ey * ey;
			return ht <= 9;
		}
		private void obj_Move(object sender, EventArgs e)
		{
			OnOwnerScroll();
		}
	}
}
