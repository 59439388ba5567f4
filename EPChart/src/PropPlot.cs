/*
 * Holds a chart's plot layout settings (angles, gaps, ratios, projection, sorting and sub-plot
 * label location) and wraps them as an editable property. Plot writes each field under a short key
 * and reads it back in its serialization constructor, and Clone copies the same fields, so a new
 * field must be added in all three places. PropPlot keeps a Plot as its value: its constructors
 * and serializer substitute a default Plot for null or non-Plot input, and setProperty rejects
 * such input.
 */
using System;
using System.Runtime.Serialization;
using CyvoLix;
using MSChart20Lib;

namespace EPChart
{
	[Serializable]
	public class Plot:ISerializable, ICloneable
	{	
		public VtAngleUnits		angleUnit=VtAngleUnits.VtAngleUnitsDegrees;
		public bool				autoLayout=true;
		public float			bargap=(float)0.5;
		public bool				clockwise=true;
		public bool				DataSeriesInRow=false;
		public float			DepthToHeightRatio=1;
		public VtProjectionType		prjType=VtProjectionType.VtProjectionTypePerspective;
		public VtSortType		sort=VtSortType.VtSortTypeNone;
		public float			startingAngle=(float)90.0;
		public VtChSubPlotLabelLocationType	subLabelLocType=VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeAbove;
		public bool				UniformAxis=true;
		public float			WidthToHeightRatio=1;
		public float				xGap=1;
		public float				zGap=1;

		public Plot()
		{}

		/// <summary>
		/// Enums are written as ints. zGap goes under the key "yg", which the reading constructor
		/// must keep using.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int v=(int)angleUnit;
			info.AddValue("au",v);
			info.AddValue("al",autoLayout);
			info.AddValue("bg",bargap);
			info.AddValue("cw",clockwise);
			info.AddValue("dsir",DataSeriesInRow);
			info.AddValue("dhr",DepthToHeightRatio);
			v=(int)prjType;
			info.AddValue("pt",v);
			v=(int)sort;
			info.AddValue("st",v);
			info.AddValue("sa",startingAngle);
			v=(int)subLabelLocType;
			info.AddValue("slt",v);
			info.AddValue("ua",UniformAxis);
			info.AddValue("whr",WidthToHeightRatio);
			info.AddValue("xg",xGap);
			info.AddValue("yg",zGap);
		}

		protected Plot(SerializationInfo info, StreamingContext context)
		{
			int v=info.GetInt32("au" );
			angleUnit=(VtAngleUnits)v;
			autoLayout=info.GetBoolean("al" );
			bargap=info.GetSingle("bg" );
			clockwise=info.GetBoolean("cw" );
			DataSeriesInRow=info.GetBoolean("dsir" );
			DepthToHeightRatio=info.GetSingle("dhr" );
			v=info.GetInt32("pt" );
			prjType=(VtProjectionType)v;
			v=info.GetInt32("st" );
			sort=(VtSortType)v;
			startingAngle=info.GetSingle("sa" );
			v=info.GetInt32("slt" );
			subLabelLocType=(VtChSubPlotLabelLocationType)v;
			UniformAxis=info.GetBoolean("ua" );
			WidthToHeightRatio=info.GetSingle("whr" );
			xGap=info.GetSingle("xg" );
			zGap=info.GetSingle("yg" );
		}
		
		/// <summary>
		/// Every field is an enum, bool or float, so the copy shares no state with the original.
		/// </summary>
		public object Clone()
		{
			Plot pn=new Plot();
			pn.angleUnit=angleUnit;
			pn.autoLayout=autoLayout;
			pn.bargap=bargap;
			pn.clockwise=clockwise;
			pn.DataSeriesInRow=DataSeriesInRow;
			pn.DepthToHeightRatio=DepthToHeightRatio;
			pn.prjType=prjType;
			pn.sort=sort;
			pn.startingAngle=startingAngle;
			pn.subLabelLocType=subLabelLocType;
			pn.UniformAxis=UniformAxis;
			pn.WidthToHeightRatio=WidthToHeightRatio;
			pn.xGap=xGap;
			pn.zGap=zGap;
			return pn;
		}
	}


	[Serializable]
	public class PropPlot : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Keeps the given Plot object itself, not a copy, so later changes to that object show
		/// through this property.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if(PropPlotDesc.IsValidValue(oVal))
			{
				oValue=oVal;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns the same instance when p is a Plot, and a new default Plot for null or anything
		/// else.
		/// </summary>
		static public  Plot ToPlot(object p)
		{
			if(p==null)
				return new Plot();
			if(p is Plot)
				return (Plot)p;
				
			return new Plot();
		}

		public PropPlot()
		{
			oValue=new Plot();
		}
		public PropPlot(object p)
		{
			oValue=ToPlot(p);
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			Plot p=ToPlot(oValue);
			info.AddValue("c",p,typeof(Plot));
		}
		/// <summary>
		/// The base constructor restores its own part first; then the Plot stored under "c" is
		/// read.
		/// </summary>
		protected PropPlot(SerializationInfo info, StreamingContext context):base(info,context)
		{
			oValue=info.GetValue("c",typeof(Plot));
		}

		public object Clone()
		{
			return Clone2();
		}
	}	
	
}
