/*
 * Holds a color property whose input may be a Color, a name, or comma-separated numbers. ToEPColor
 * turns comma strings into numeric colors and hands everything else to clsProperty.ToColor. The
 * display text is the name for named colors, otherwise the numbers, with alpha shown only when it
 * is not 255. The descriptor draws a swatch in the grid cell and picks colors through a full
 * ColorDialog.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A color: a known name ("Red") or "r, g, b" (with a leading alpha: "a, r, g, b").
	/// </summary>
	[Serializable]
	public class clsEPcolor : clsProperty
	{
		public clsEPcolor() : base(Color.Black) { }
		protected clsEPcolor(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public override void setTypeAndValue(object v)
		{
			oValue = ToEPColor(v);
		}
		public override bool setProperty(object v)
		{
			Color c = ToEPColor(v);
			// Both ARGB and name are compared, so swapping a named color for an equal numeric one
			// counts as a change. False means nothing changed.
			if (oValue is Color && ((Color)oValue).ToArgb() == c.ToArgb() && ((Color)oValue).Name == c.Name)
				return false;
			oValue = c;
			return true;
		}
		public override string ToDispString()
		{
			Color c = ToEPColor(oValue);
			if (c.IsNamedColor)
				return c.Name;
			// For example, half-transparent red shows "128, 255, 0, 0", while opaque red shows
			// "255, 0, 0".
			if (c.A != 255)
				return c.A.ToString() + ", " + c.R.ToString() + ", " + c.G.ToString() + ", " + c.B.ToString();
			return c.R.ToString() + ", " + c.G.ToString() + ", " + c.B.ToString();
		}
		static Color ToEPColor(object v)
		{
			string s = v as string;
			if (s != null && s.IndexOf(',') >= 0)
			{
				// Four or more parts are read as alpha, red, green, blue; fewer are read as red,
				// green, blue with full alpha.
				int[] n = clsPropPoint.ParseInts(s, 4);
				if (s.Split(',').Length >= 4)
					return Color.FromArgb(n[0], n[1], n[2], n[3]);
				return Color.FromArgb(n[0], n[1], n[2]);
			}
			return ToColor(v);
		}
	}
	public class clsEPcolorDesc : clsPropertyDesc
	{
		public clsEPcolorDesc() { clsInit(); }
		public clsEPcolorDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsEPcolor();
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		/// <summary>
		/// Draws a swatch of the color before the text.
		/// </summary>
		public override int drawCellIcon(Graphics g, Rectangle r)
		{
			// The swatch is cell image size plus 8 wide and at least 2 high. The returned width
			// plus 4 tells the caller where the text starts.
			Rectangle rc = new Rectangle(r.X + 1, r.Y + 2, m_nCellImageSize + 8, Math.Max(2, r.Height - 5));
			using (SolidBrush b = new SolidBrush(ToColor(objProperty.getCoreValue())))
				g.FillRectangle(b, rc);
			g.DrawRectangle(Pens.Black, rc);
			return rc.Width + 4;
		}
		static Color ToColor(object v)
		{
			return clsProperty.ToColor(v);
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.FullOpen = true;
			dlg.Color = ToColor(objProperty.getCoreValue());
			// Cancelling leaves the property unchanged and returns false.
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			objProperty.setProperty(dlg.Color);
			newVal = objProperty.getValue();
			return true;
		}
	}
}
