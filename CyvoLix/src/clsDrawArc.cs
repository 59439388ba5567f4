using System;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// An arc of the ellipse in rc, from startAngle, clockwise over endAngle degrees (the
	/// DrawArc method fills endAngle from its SweepAngle parameter).
	/// </summary>
	[Serializable]
	public class clsDrawArc : clsDrawing
	{
		public Rectangle rc = new Rectangle(0, 0, 20, 20);
		public float startAngle = 0f;
		public float endAngle = 30f;

		public override string DrawingType
		{
			get { return "Arc"; }
		}
		public override void Draw(Graphics g)
		{
			if (rc.Width <= 0 || rc.Height <= 0)
				return;
			using (Pen pen = MakePen())
			{
				g.DrawArc(pen, rc, startAngle, endAngle);
			}
		}
	}
}
