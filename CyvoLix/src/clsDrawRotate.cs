using System;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// Not a shape: it turns the coordinates of every drawing after it in the list by angle
	/// degrees (clockwise, around the page's top-left corner).
	/// </summary>
	[Serializable]
	public class clsDrawRotate : clsDrawing
	{
		public float angle = 0f;

		public override string DrawingType
		{
			get { return "Rotate"; }
		}
		public override void Draw(Graphics g)
		{
			if (angle != 0f)
				g.RotateTransform(angle);
		}
	}
}
