/*
 * Draws text with its top-left corner at pos in the inherited color; null or empty text draws
 * nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable]
	public class clsDrawText : clsDrawing
	{
		public string text = "";
		public Point pos = Point.Empty;
		public Font font = null;

		public override string DrawingType
		{
			get { return "Text"; }
		}
		public override void Draw(Graphics g)
		{
			if (string.IsNullOrEmpty(text))
				return;
			using (Brush b = new SolidBrush(color))
			{
				// Without a font of its own, the control default font is used.
				g.DrawString(text, font == null ? Control.DefaultFont : font, b, pos);
			}
		}
	}
}
