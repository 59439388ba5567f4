using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// A property holding a DataBind; null while the performer is bound to no field.
	/// </summary>
	[Serializable]
	public class PropDataBind : clsProperty
	{
		public PropDataBind() : base(null) { }
		protected PropDataBind(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public static DataBind ToDataBind(object v)
		{
			return v as DataBind;
		}
		public override string ToDispString()
		{
			DataBind d = oValue as DataBind;
			return d == null ? "" : d.BoundField;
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
}
