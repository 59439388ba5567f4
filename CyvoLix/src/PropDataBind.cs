using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// A DataBind value; none at first.
	/// </summary>
	[Serializable]
	public class PropDataBind : PropDTObject
	{
		public PropDataBind() : base(null) { }
		protected PropDataBind(SerializationInfo info, StreamingContext context) : base(info, context) { }
		protected override bool accepts(object v)
		{
			return v == null || v is DataBind;
		}
		public static DataBind ToDataBind(object v)
		{
			return v as DataBind;
		}
	}
	public class PropDataBindDesc : clsPropertyDesc
	{
		public PropDataBindDesc() { clsInit(); }
		public PropDataBindDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropDataBind();
		}
	}
	/// <summary>
	/// A DataBind to a table, as the Word performer keeps it.
	/// </summary>
	public class PropTableBindDesc : PropDataBindDesc
	{
		public PropTableBindDesc() { clsInit(); }
		public PropTableBindDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
	}
}
