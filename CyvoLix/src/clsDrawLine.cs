/*
 * Draws a straight segment from p1 to p2 with a pen built from the inherited color and width.
 */
using System;
using System.Drawing;

namespace CyvoLix
{
	[Serializable]
	public class clsDrawLine : clsDrawing
	{
		public Point p1 = Point.Empty;
		public Point p2 = Point.Empty;

		public override string DrawingType
		{
			get { return "Line"; }
		}
		public override void Draw(Graphics g)
		{
			using (Pen pen = MakePen())
			{
				g.DrawLine(pen, p1, p2);
			}
		}
	}
}
