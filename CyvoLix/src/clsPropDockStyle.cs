using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// How a control docks in its container (DockStyle), chosen from a list.
	/// </summary>
	[Serializable]
	public class clsPropDockStyle : clsPropEnum
	{
		public clsPropDockStyle() : base(DockStyle.None) { }
		protected clsPropDockStyle(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public static DockStyle ToDockStyle(object v)
		{
			object e = ToEnum(typeof(DockStyle), v);
			// ToEnum gives null for null, unparsable or undefined input, and all of these map to
			// None.
			return e == null ? DockStyle.None : (DockStyle)e;
		}
	}
	public class clsPropDockStyleDesc : clsPropEnumDesc
	{
		public clsPropDockStyleDesc() { clsInit(); }
		public clsPropDockStyleDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropDockStyle();
		}
	}
}
