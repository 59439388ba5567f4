/*
 * A circle of radius about center, optionally filled with fillColor, then outlined with the
 * drawing's pen.
 */
using System;
using System.Drawing;

namespace CyvoLix
{
	[Serializable]
	public class clsDrawCircle : clsDrawing
	{
		public Point center = Point.Empty;
		public int radius = 10;
		public bool fill = false;
		public Color fillColor = Color.Black;

		public override string DrawingType
		{
			get { return "Circle"; }
		}
		public override void Draw(Graphics g)
		{
			// The bounding square has side 2*radius: center (50,40) with radius 10 gives
			// (40,30,20,20).
			Rectangle rc = new Rectangle(center.X - radius, center.Y - radius, 2 * radius, 2 * radius);
			if (fill)
			{
				using (Brush b = new SolidBrush(fillColor))
				{
					g.FillEllipse(b, rc);
				}
			}
			using (Pen pen = MakePen())
			{
				g.DrawEllipse(pen, rc);
			}
		}
	}
}
