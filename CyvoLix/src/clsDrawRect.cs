/*
 * Draws rectangle rc, optionally filled with fillColor, and outlines it using the inherited color
 * and width.
 */
using System;
using System.Drawing;

namespace CyvoLix
{
	[Serializable]
	public class clsDrawRect : clsDrawing
	{
		public Rectangle rc = new Rectangle(0, 0, 20, 10);
		public bool fill = false;
		public Color fillColor = Color.Black;

		public override string DrawingType
		{
			get { return "Rectangle"; }
		}
		public override void Draw(Graphics g)
		{
			if (fill)
			{
				using (Brush b = new SolidBrush(fillColor))
				{
					g.FillRectangle(b, rc);
				}
			}
			// The outline is drawn after the fill so that it stays on top.
			using (Pen pen = MakePen())
			{
				g.DrawRectangle(pen, rc);
			}
		}
	}
}
