/*
 * A cubic Bezier curve from ptStart to ptEnd, pulled toward ptControl1 and ptControl2, stroked
 * with the drawing's pen.
 */
using System;
using System.Drawing;

namespace CyvoLix
{
	[Serializable]
	public class clsDrawBezier : clsDrawing
	{
		public Point ptStart = Point.Empty;
		public Point ptControl1 = Point.Empty;
		public Point ptControl2 = Point.Empty;
		public Point ptEnd = Point.Empty;

		public override string DrawingType
		{
			get { return "Bezier"; }
		}
		public override void Draw(Graphics g)
		{
			// The using block disposes the pen after each draw.
			using (Pen pen = MakePen())
			{
				g.DrawBezier(pen, ptStart, ptControl1, ptControl2, ptEnd);
			}
		}
	}
}
