/*
 * An ellipse inscribed in rc, optionally filled with fillColor and then outlined with the
 * drawing's pen.
 */
using System;
using System.Drawing;

namespace CyvoLix
{
	[Serializable]
	public class clsDrawEllips : clsDrawing
	{
		public Rectangle rc = new Rectangle(0, 0, 20, 10);
		public bool fill = false;
		public Color fillColor = Color.Black;

		public override string DrawingType
		{
			get { return "Ellipse"; }
		}
		public override void Draw(Graphics g)
		{
			if (fill)
			{
				using (Brush b = new SolidBrush(fillColor))
				{
					g.FillEllipse(b, rc);
				}
			}
			// The outline comes last, so the fill cannot cover it.
			using (Pen pen = MakePen())
			{
				g.DrawEllipse(pen, rc);
			}
		}
	}
}
