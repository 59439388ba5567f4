using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A property whose value is an EPClientSettings. A value of another type (such as the
	/// sample a descriptor is created with) does not replace the settings object.
	/// </summary>
	[Serializable]
	public class PropClientSettings : clsProperty, ISerializable, ICloneable
	{
		public PropClientSettings()
		{
		}
		protected PropClientSettings(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		public override void setTypeAndValue(object v)
		{
			if (v is EPClientSettings)
				oValue = v;
		}
		public override bool setProperty(object v)
		{
			if (!(v is EPClientSettings))
				return false;
			oValue = v;
			return true;
		}
		public override clsProperty Clone2()
		{
			PropClientSettings p = (PropClientSettings)MemberwiseClone();
			EPClientSettings s = oValue as EPClientSettings;
			if (s != null)
				p.oValue = s.Clone();
			return p;
		}
		public object Clone()
		{
			return Clone2();
		}
		public override string ToDispString()
		{
			return oValue == null ? "" : oValue.ToString();
		}
	}

	/// <summary>
	/// Describes a client-settings property: it is edited only through the dialog of the
	/// derived descriptor.
	/// </summary>
	[Serializable]
	public class PropClientSettingsDesc : clsPropertyDesc, ICloneable, ISerializable
	{
		public PropClientSettingsDesc()
		{
			clsInit();
		}
		public PropClientSettingsDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		protected override void clsInit()
		{
			objProperty = new PropClientSettings();
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("idx", Index);
			info.AddValue("ro", bReadOnly);
			info.AddValue("rro", bRuntimeReadOnly);
			info.AddValue("att", nAttributes);
			info.AddValue("prop", objProperty, typeof(clsProperty));
		}
		protected PropClientSettingsDesc(SerializationInfo info, StreamingContext context)
		{
			Index = info.GetInt32("idx");
			bReadOnly = info.GetBoolean("ro");
			bRuntimeReadOnly = info.GetBoolean("rro");
			nAttributes = info.GetInt32("att");
			objProperty = (clsProperty)info.GetValue("prop", typeof(clsProperty));
			if (objProperty == null)
				clsInit();
		}
	}
}
