/*
 * Maps chart series-type enum values to the short names shown in a property list, and to their
 * positions in that list. A static constructor fills one shared table of 37 name/value pairs
 * before any member runs. ToString, IsValidValue, SelectIndex and GetSelectionList all search or
 * return that table, so its order fixes both the list order and the indices SelectIndex reports.
 * clsInit gives each descriptor a PropChartSeriesType to describe, and ToDispString formats that
 * property's core value through the static ToString.
 */
using System;
using MSChart20Lib;
using CyvoLix;

namespace EPChart
{
	public class PropChartSeriesTypeDesc: clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Shared by all instances and filled only in the static constructor. GetSelectionList
		/// hands out this same array, so writing into its slots changes what every descriptor sees.
		/// </summary>
		private static stPropertySelection[] selects;

		/// <summary>
		/// Unboxes v as an int and returns the name of the first entry whose value matches, or an
		/// empty string when none does; for example, a boxed VtChSeriesType2dLine gives "2dLine".
		/// If v is null or cannot be unboxed as an int, the cast throws inside the try and the
		/// exception message is returned as the text instead.
		/// </summary>
		static public  string ToString(object v)
		{
			string sRet="";
			try
			{
				VtChSeriesType iv2=(VtChSeriesType) (int) v;
                for (int i = 0; i < selects.Length; i++)
                {
                    if (iv2==(VtChSeriesType) (int)selects[i].Value) 
					{ 
						sRet=selects[i].sName;
						break;
					}
				}
			}
			catch(Exception ex)
			{
				sRet=ex.Message;
			}
			return sRet;	
		}

		object ICloneable.Clone()
		{
			return Clone2();
		}
		
		static PropChartSeriesTypeDesc()
		{
			// The length must equal the 37 entries filled below, indices 0 to 36.
			selects =new stPropertySelection[37];
			selects[0].sName="2dArea";
			selects[0].Value=VtChSeriesType.VtChSeriesType2dArea;
			selects[1].sName="2dBar";
			selects[1].Value=VtChSeriesType.VtChSeriesType2dBar;
			selects[2].sName="2dBarHiLo";
			selects[2].Value=VtChSeriesType.VtChSeriesType2dBarHiLo;
			selects[3].sName="2dBubble";
			selects[3].Value=VtChSeriesType.VtChSeriesType2dBubble;
			selects[4].sName="2dContour";
			selects[4].Value=VtChSeriesType.VtChSeriesType2dContour;
			selects[5].sName="2dDates";
            selects[5].Value = VtChSeriesType.VtChSeriesType2dDates;
            selects[6].sName="2dGantt";
            selects[6].Value = VtChSeriesType.VtChSeriesType2dGantt;
			selects[7].sName="2dHiLo";
			selects[7].Value=VtChSeriesType.VtChSeriesType2dHiLo;
			selects[8].sName="2dHLC";
			selects[8].Value=VtChSeriesType.VtChSeriesType2dHLC;
			selects[9].sName="2dHLCRight";
			selects[9].Value=VtChSeriesType.VtChSeriesType2dHLCRight;
			selects[10].sName="2dHorizontalBar";
			selects[10].Value=VtChSeriesType.VtChSeriesType2dHorizontalBar;
            selects[11].sName="2dHorizontalBarHiLo";
            selects[11].Value = VtChSeriesType.VtChSeriesType2dHorizontalBarHiLo;
            selects[12].sName="2dLine";
			selects[12].Value=VtChSeriesType.VtChSeriesType2dLine;
			selects[13].sName="2dOHLC";
			selects[13].Value=VtChSeriesType.VtChSeriesType2dOHLC;
			selects[14].sName="2dOHLCBar";
			selects[14].Value=VtChSeriesType.VtChSeriesType2dOHLCBar;
			selects[15].sName="2dPie";
			selects[15].Value=VtChSeriesType.VtChSeriesType2dPie;
			selects[16].sName="2dPolar";
			selects[16].Value=VtChSeriesType.VtChSeriesType2dPolar;
			selects[17].sName="2dRadarArea";
			selects[17].Value= VtChSeriesType.VtChSeriesType2dRadarArea;
			selects[18].sName="2dRadarLine";
			selects[18].Value=VtChSeriesType.VtChSeriesType2dRadarLine;
            selects[19].sName="2dStep";
            selects[19].Value = VtChSeriesType.VtChSeriesType2dStep;
            selects[20].sName="2dXY";
            selects[20].Value = VtChSeriesType.VtChSeriesType2dXY;
            selects[21].sName="3dArea";
            selects[21].Value = VtChSeriesType.VtChSeriesType3dArea;
            selects[22].sName="3dBar";
            selects[22].Value = VtChSeriesType.VtChSeriesType3dBar;
            selects[23].sName="3dBarHiLo";
            selects[23].Value = VtChSeriesType.VtChSeriesType3dBarHiLo;
            selects[24].sName="3dClusteredBar";
			selects[24].Value=VtChSeriesType.VtChSeriesType3dClusteredBar;
            selects[25].sName="3dClusteredBarHiLo";
            selects[25].Value = VtChSeriesType.VtChSeriesType3dClusteredBarHiLo;
            selects[26].sName="3dDoughnut";
			selects[26].Value=VtChSeriesType.VtChSeriesType3dDoughnut;
			selects[27].sName="3dGantt";
			selects[27].Value=VtChSeriesType.VtChSeriesType3dGantt;
			selects[28].sName="3dHorizontalBar";
			selects[28].Value=VtChSeriesType.VtChSeriesType3dHorizontalBar;
			selects[29].sName="3dHorizontalBarHiLo";
			selects[29].Value=VtChSeriesType.VtChSeriesType3dHorizontalBarHiLo;
			selects[30].sName="3dLine";
			selects[30].Value=VtChSeriesType.VtChSeriesType3dLine;
			selects[31].sName="3dPie";
			selects[31].Value=VtChSeriesType.VtChSeriesType3dPie;
			selects[32].sName="3dStep";
			selects[32].Value=VtChSeriesType.VtChSeriesType3dStep;
			selects[33].sName="3dSurface";
			selects[33].Value=VtChSeriesType.VtChSeriesType3dSurface;
			selects[34].sName="3dXYZ";
			selects[34].Value=VtChSeriesType.VtChSeriesType3dXYZ;
			selects[35].sName="Default";
			selects[35].Value=VtChSeriesType.VtChSeriesTypeDefault;
			selects[36].sName="Varies";
            selects[36].Value = VtChSeriesType.VtChSeriesTypeVaries;
        }
		
		
		
		
		/// <summary>
		/// Each descriptor of this kind describes a PropChartSeriesType.
		/// </summary>
		protected override void clsInit()
		{
			objProperty=new PropChartSeriesType();
		}
		/// <summary>
		/// Returns true only when x, cast to VtChSeriesType, equals one of the table's values. Null
		/// returns false at once, and a value whose cast throws is swallowed by the empty catch and
		/// also gives false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if(x==null)
				return false;
			bool bRet=false;
			try
			{
				VtChSeriesType vv=(VtChSeriesType)x;
				for(int i=0; i<selects.Length;i++)
				{
                    if (((VtChSeriesType)selects[i].Value) == vv)
					{
						bRet=true;
						break;
					}
				}
			}
			catch
			{
			}
			return bRet;
		}

		public PropChartSeriesTypeDesc()
		{
		}
		public PropChartSeriesTypeDesc(int idx,bool common,object sample):base(idx, common, sample)
		{
		}
		/// <summary>
		/// Returns the table position of the described property's current value, which matches its
		/// index in the list from GetSelectionList, or -1 if the value is not in the table; for
		/// example, 2dLine gives 12.
		/// </summary>
		public override int SelectIndex()
		{
            VtChSeriesType obj = (VtChSeriesType)this.objProperty.getValue();
            for (int i = 0; i < PropChartSeriesTypeDesc.selects.Length; i++)
			{
                if (((VtChSeriesType)PropChartSeriesTypeDesc.selects[i].Value) == obj)
				{
					return i;
				}
			}
			return -1;
		}

		public override stPropertySelection[] GetSelectionList()
		{
			return PropChartSeriesTypeDesc.selects;
		}

        public override bool allowInPlaceEditing()
        {
            return false;
        }

		/// <summary>
		/// Formats the core value through the static table lookup, so an unlisted value shows as an
		/// empty string.
		/// </summary>
		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue());
		}
	}
}
