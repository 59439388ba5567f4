/*
 * Holds a chart-type setting as a VtChChartType. It is stored for serialization as one int under
 * the key "d" and shown by its name from PropChartTypeDesc's table.
 */
using System;
using System.Runtime.Serialization;
using CyvoLix;
using MSChart20Lib;

namespace EPChart
{
	[Serializable]
	public class PropChartType : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		/// <summary>
		/// Returns p as a chart type when the descriptor's table lists it, and otherwise falls back
		/// to 3dBar; for example, a string or an unlisted number gives 3dBar.
		/// </summary>
		static public VtChChartType ToChartType(object p)
		{
			if(PropChartTypeDesc.IsValidValue(p))
				return (VtChChartType)p;
			return VtChChartType.VtChChartType3dBar;
		}

		object ICloneable.Clone()
		{
			return Clone2();
		}
		
		public PropChartType()
		{
			oValue=VtChChartType.VtChChartType3dBar;
		}
		public PropChartType(object p)
		{
			oValue=ToChartType(p);
		}
			
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int v=(int)ToChartType(oValue);
			info.AddValue("d",v);
		}
		protected PropChartType(SerializationInfo info, StreamingContext context)
		{
			int v=info.GetInt32("d");
			oValue=ToChartType(v);
		}

		public override bool setProperty(object oVal)
		{
			if(PropChartTypeDesc.IsValidValue(oVal))
			{
				oValue=ToChartType(oVal);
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
			return PropChartTypeDesc.ToString(oValue);
		}
	}
}
