using System;
using System.Runtime.Serialization;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// Where a thing is placed in an area (ContentAlignment: TopLeft to BottomRight), chosen from a list.
	/// </summary>
	[Serializable]
	public class clsPropTextAlign : clsPropEnum
	{
		public clsPropTextAlign() : base(ContentAlignment.MiddleCenter) { }
		protected clsPropTextAlign(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public static ContentAlignment ToContentAlignment(object v)
		{
			object e = ToEnum(typeof(ContentAlignment), v);
			return e == null ? ContentAlignment.MiddleCenter : (ContentAlignment)e;
		}
	}
	public class clsPropTextAlignDesc : clsPropEnumDesc
	{
		public clsPropTextAlignDesc() { clsInit(); }
		public clsPropTextAlignDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropTextAlign();
		}
	}
}
