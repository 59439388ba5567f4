// Stand-in for stdole.dll, the OLE automation types. The ActiveX wrappers exchange fonts and
// pictures through IFontDisp and IPictureDisp; StdFontClass (an OLE font object, which Mono cannot
// create through COM) keeps the font values set on it and gives them as a System.Drawing.Font.
using System;
using System.Drawing;

namespace stdole
{
	public interface IFontDisp
	{
	}

	public interface IPictureDisp
	{
	}

	/// <summary>
	/// An OLE font: the values an OLE font holds, kept as they are set.
	/// </summary>
	public class StdFontClass : IFontDisp
	{
		public bool Bold;
		public short Charset;
		public bool Italic;
		public string Name = "";
		public decimal Size = 8;
		public bool Strikethrough;
		public bool Underline;
		public short Weight;

		/// <summary>
		/// The font these values describe; Weight 700 and above draws bold as an OLE font does.
		/// </summary>
		public Font ToFont()
		{
			FontStyle st = FontStyle.Regular;
			if (Bold || Weight >= 700) st |= FontStyle.Bold;
			if (Italic) st |= FontStyle.Italic;
			if (Strikethrough) st |= FontStyle.Strikeout;
			if (Underline) st |= FontStyle.Underline;
			return new Font(Name == null || Name.Length == 0 ? FontFamily.GenericSansSerif.Name : Name, Size > 0 ? (float)Size : 8f, st, GraphicsUnit.Point, (byte)Charset);
		}
	}
}
