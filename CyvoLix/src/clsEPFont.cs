/*
 * Pairs a font with a text color and exposes that pair as an editable property. Every value that
 * enters the property, whether set or deserialized, is normalized to a clsEPFont by ToEPFont. A
 * bare Font becomes black text, and anything else becomes the default font. The descriptor does
 * not edit the value in place: it opens a font dialog that also picks the color and writes the
 * result back through setProperty.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A font with its text color.
	/// </summary>
	[Serializable]
	public class clsEPFont : ICloneable
	{
		public Font font = new Font("Times New Roman", 12);
		public Color color = Color.Black;

		public clsEPFont()
		{
		}
		public clsEPFont(Font f, Color c)
		{
			if (f != null)
				font = f;
			color = c;
		}
		public object Clone()
		{
			// The Font is cloned so the copy does not share it; Color is a value type and copies
			// as is.
			return new clsEPFont((Font)font.Clone(), color);
		}
		public override string ToString()
		{
			// For example, the default value gives "Times New Roman, 12pt, Black", and an unnamed
			// color gives "..., 10,20,30".
			return font.Name + ", " + font.SizeInPoints.ToString() + "pt" + (font.Style == FontStyle.Regular ? "" : ", " + font.Style.ToString()) + ", " + (color.IsNamedColor ? color.Name : color.R + "," + color.G + "," + color.B);
		}
	}

	[Serializable]
	public class clsPropFont : clsProperty
	{
		public clsPropFont() : base(new clsEPFont()) { }
		protected clsPropFont(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Normalizing here means a stored Font, or any other stored value, still reads back as
			// a clsEPFont.
			oValue = ToEPFont(oValue);
		}
		public override void setTypeAndValue(object v)
		{
			oValue = ToEPFont(v);
		}
		/// <summary>
		/// Takes a clsEPFont, or a Font that keeps the current color.
		/// </summary>
		public override bool setProperty(object v)
		{
			clsEPFont f = v as clsEPFont;
			if (f == null)
			{
				Font ft = v as Font;
				if (ft == null)
					return false;
				// Switching only the Font keeps the current color, so red text stays red.
				f = new clsEPFont(ft, ToEPFont(oValue).color);
			}
			oValue = f;
			return true;
		}
		public override string ToDispString()
		{
			return ToEPFont(oValue).ToString();
		}
		public static clsEPFont ToEPFont(object v)
		{
			clsEPFont f = v as clsEPFont;
			if (f != null)
				return f;
			Font ft = v as Font;
			// A bare Font gets black; null or any other value gets a new default Times New Roman
			// 12 black.
			if (ft != null)
				return new clsEPFont(ft, Color.Black);
			return new clsEPFont();
		}
		public static Font ToFont(object v)
		{
			return ToEPFont(v).font;
		}
	}
	public class clsPropFontDesc : clsPropertyDesc
	{
		public clsPropFontDesc() { clsInit(); }
		public clsPropFontDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropFont();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			clsEPFont f = clsPropFont.ToEPFont(objProperty.getCoreValue());
			FontDialog dlg = new FontDialog();
			dlg.ShowColor = true;
			dlg.Font = f.font;
			dlg.Color = f.color;
			// Cancelling leaves the property unchanged and returns false.
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			objProperty.setProperty(new clsEPFont(dlg.Font, dlg.Color));
			newVal = objProperty.getValue();
			return true;
		}
	}
}
