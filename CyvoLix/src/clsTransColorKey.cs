/*
 * Holds a page's transparent color key: a flag and a color, compared by ARGB. clsPropTransColorKey
 * turns any value set into a clsTransColorKey through ToTrColorKey, which also normalizes a value
 * read back by deserialization. A key is set only for a nonempty color with nonzero alpha. The
 * descriptor draws a swatch of the key in the cell and picks the color with a ColorDialog.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The color painted transparent on a page, when bUseKey is set.
	/// </summary>
	[Serializable]
	public class clsTransColorKey : ICloneable
	{
		public bool bUseKey = false;
		public Color colorKey = Color.Empty;

		public object Clone()
		{
			return MemberwiseClone();
		}
		public override bool Equals(object obj)
		{
			clsTransColorKey k = obj as clsTransColorKey;
			// Without a key the color is ignored. Comparing ARGB makes a named color equal an
			// unnamed one of the same value, which Color's own equality does not.
			return k != null && k.bUseKey == bUseKey && (!bUseKey || k.colorKey.ToArgb() == colorKey.ToArgb());
		}
		public override int GetHashCode()
		{
			// Matches Equals: no key hashes to 0, and the color counts only when used.
			return bUseKey ? colorKey.ToArgb() : 0;
		}
		public override string ToString()
		{
			if (!bUseKey)
				return "None";
			// Named colors show their name; others show "r, g, b", without alpha.
			return colorKey.IsNamedColor ? colorKey.Name : colorKey.R + ", " + colorKey.G + ", " + colorKey.B;
		}
	}

	/// <summary>
	/// A transparent color key; a Color (Color.Empty or Transparent for none), a color's name or
	/// "r, g, b", "None" or "" may be set.
	/// </summary>
	[Serializable]
	public class clsPropTransColorKey : clsProperty
	{
		public clsPropTransColorKey() : base(new clsTransColorKey()) { }
		protected clsPropTransColorKey(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// A null or unreadable value read back becomes no key.
			oValue = ToTrColorKey(oValue);
		}
		public override void setTypeAndValue(object v)
		{
			oValue = ToTrColorKey(v);
		}
		public override bool setProperty(object v)
		{
			clsTransColorKey k = ToTrColorKey(v);
			if (k.Equals(oValue))
				return false;
			oValue = k;
			return true;
		}
		public override string ToDispString()
		{
			return ToTrColorKey(oValue).ToString();
		}
		public static clsTransColorKey ToTrColorKey(object v)
		{
			clsTransColorKey k = v as clsTransColorKey;
			// An existing key is returned as it is, not copied, so setProperty stores that same
			// instance.
			if (k != null)
				return k;
			k = new clsTransColorKey();
			if (v == null || v == DBNull.Value)
				return k;
			Color c;
			string s = v as string;
			if (s != null)
			{
				s = s.Trim();
				if (s.Length == 0 || string.Compare(s, "None", true) == 0)
					return k;
				if (s.IndexOf(',') >= 0)
				{
					// "255, 0, 0" gives red; missing components are 0.
					int[] n = clsPropPoint.ParseInts(s, 3);
					c = Color.FromArgb(n[0], n[1], n[2]);
				}
				else
					c = Color.FromName(s);
			}
			else
				c = ToColor(v);
			// Color.Empty and colors with alpha 0, such as Transparent, mean no key.
			if (c.IsEmpty || c.A == 0)
				return k;
			k.bUseKey = true;
			k.colorKey = c;
			return k;
		}
	}
	public class clsPropTransColorKeyDesc : clsPropertyDesc
	{
		public clsPropTransColorKeyDesc() { clsInit(); }
		public clsPropTransColorKeyDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropTransColorKey();
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override int drawCellIcon(Graphics g, Rectangle r)
		{
			clsTransColorKey k = clsPropTransColorKey.ToTrColorKey(objProperty.getCoreValue());
			if (!k.bUseKey)
				return 0;
			Rectangle rc = new Rectangle(r.X + 1, r.Y + 2, m_nCellImageSize + 8, Math.Max(2, r.Height - 5));
			using (SolidBrush b = new SolidBrush(k.colorKey))
				g.FillRectangle(b, rc);
			g.DrawRectangle(Pens.Black, rc);
			// Returns the width used plus a gap; 0 when there is no key and nothing is drawn.
			return rc.Width + 4;
		}
		/// <summary>
		/// Picks the color to make transparent; type "None" in the cell to use no color.
		/// </summary>
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			clsTransColorKey k = clsPropTransColorKey.ToTrColorKey(objProperty.getCoreValue());
			ColorDialog dlg = new ColorDialog();
			dlg.FullOpen = true;
			if (k.bUseKey)
				dlg.Color = k.colorKey;
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			// The chosen color goes through ToTrColorKey like any other value set.
			objProperty.setProperty(dlg.Color);
			newVal = objProperty.getValue();
			return true;
		}
	}
}
