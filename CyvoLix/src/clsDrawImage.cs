using System;
using System.Drawing;
using System.IO;

namespace CyvoLix
{
	/// <summary>
	/// A picture file drawn at pos, or centred in the drawing surface when bCenter is set. The
	/// picture is read from the file on first draw and kept.
	/// </summary>
	[Serializable]
	public class clsDrawImage : clsDrawing
	{
		public string filename = "";
		public Point pos = Point.Empty;
		public bool bCenter = false;
		[NonSerialized]
		private Image img = null;
		[NonSerialized]
		private string sLoaded = null;

		public override string DrawingType
		{
			get { return "Image"; }
		}
		public override clsDrawing Clone2()
		{
			clsDrawImage d = (clsDrawImage)base.Clone2();
			d.img = null;
			d.sLoaded = null;
			return d;
		}
		public override void Draw(Graphics g)
		{
			if (img == null || sLoaded != filename)
			{
				img = null;
				sLoaded = filename;
				if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
					return;
				// read through a copy so the file is not kept locked; a file that is no picture
				// draws nothing, as a missing one does
				try
				{
					using (Image im = Image.FromFile(filename))
					{
						img = new Bitmap(im);
					}
				}
				catch (Exception)
				{
					return;
				}
			}
			Point p = pos;
			if (bCenter)
			{
				// the whole surface, not only the part being repainted
				System.Drawing.Region clip = g.Clip;
				g.ResetClip();
				RectangleF rc = g.VisibleClipBounds;
				g.Clip = clip;
				p = new Point((int)(rc.X + (rc.Width - img.Width) / 2), (int)(rc.Y + (rc.Height - img.Height) / 2));
			}
			g.DrawImage(img, p.X, p.Y, img.Width, img.Height);
		}
	}
}
