/*
 * Holds a text-length type setting, Device or Virtual. It is stored for serialization as one int
 * under the key "d" and shown by its name from PropTextLengthTypeDesc.
 */
using System;
using System.Runtime.Serialization;
using CyvoLix;
using MSChart20Lib;

namespace EPChart
{
	[Serializable]
	public class PropTextLengthType : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		/// <summary>
		/// Returns p as a VtTextLengthType when the descriptor lists it, and Device otherwise; a
		/// null, a string or an unlisted number all give Device.
		/// </summary>
		static public VtTextLengthType ToChartTextLengthType(object p)
		{
			if(PropTextLengthTypeDesc.IsValidValue(p))
				return (VtTextLengthType)p;
			return VtTextLengthType.VtTextLengthTypeDevice;
		}

		object ICloneable.Clone()
		{
			return Clone2();
		}
		
		public PropTextLengthType()
		{
			oValue=VtTextLengthType.VtTextLengthTypeDevice;
		}
		public PropTextLengthType(object p)
		{
			oValue=ToChartTextLengthType(p);
		}
			
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int v=(int)ToChartTextLengthType(oValue);
			info.AddValue("d",v);
		}
		protected PropTextLengthType(SerializationInfo info, StreamingContext context)
		{
			int v=info.GetInt32("d");
			oValue=ToChartTextLengthType(v);
		}

		/// <summary>
		/// An unlisted value returns false and leaves the current value unchanged.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(PropTextLengthTypeDesc.IsValidValue(oVal))
			{
				oValue=ToChartTextLengthType(oVal);
				return true;
			}
			else
				return false;
		}
		
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToString()
		{
			return ToDispString();
		}
		public override string ToDispString()
		{
			return PropTextLengthTypeDesc.ToString(oValue);
		}
	}
}
