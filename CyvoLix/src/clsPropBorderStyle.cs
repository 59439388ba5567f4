/*
 * Holds a control's border as an enum property whose default is BorderStyle.None; the descriptor
 * creates that property as its value holder, and ToBorderStyle reads any stored value back as a
 * BorderStyle.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The border of a control (a BorderStyle).
	/// </summary>
	[Serializable]
	public class clsPropBorderStyle : clsPropEnum
	{
		public clsPropBorderStyle() : base(BorderStyle.None) { }
		protected clsPropBorderStyle(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public static BorderStyle ToBorderStyle(object v)
		{
			object e = ToEnum(typeof(BorderStyle), v);
			// A value that ToEnum returns as null falls back to None, the same as the default.
			return e == null ? BorderStyle.None : (BorderStyle)e;
		}
	}
	public class clsPropBorderStyleDesc : clsPropEnumDesc
	{
		public clsPropBorderStyleDesc() { clsInit(); }
		public clsPropBorderStyleDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropBorderStyle();
		}
	}
}
