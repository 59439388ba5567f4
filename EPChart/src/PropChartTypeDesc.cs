using System;
using MSChart20Lib;
using CyvoLix;

namespace EPChart
{
	/// <summary>
	/// Descriptor for the chart type. It lists 27 named VtChChartType values and has no "Default"
	/// or "Varies" entry.
	/// </summary>
	public class PropChartTypeDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;

		/// <summary>
		/// A missing entry gives an empty string. An input that is not a boxed int gives the
		/// exception message text, not an exception.
		/// </summary>
		static public  string ToString(object v)
		{
			string sRet="";
			try
			{
				VtChChartType iv2=(VtChChartType) (int) v;
				for(int i=0; i<selects.Length;i++)
				{
					if(iv2==(VtChChartType) (int)selects[i].Value)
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
		
		static PropChartTypeDesc()
		{
			// The size must match the number of entries filled below. A default slot with a null
			// Value would make the casts in the lookups throw.
			selects =new stPropertySelection[27];

			selects[0].sName="2dArea";
			selects[0].Value=(VtChChartType)5;
			selects[1].sName="2dBar";
			selects[1].Value=(VtChChartType)1;
			selects[2].sName="2dBubble";
			selects[2].Value=(VtChChartType)19;
			selects[3].sName="2dCombination";
			selects[3].Value=(VtChChartType)9;
			selects[4].sName="2dContour";
			selects[4].Value=(VtChChartType)24;
			selects[5].sName="2dGantt";
			selects[5].Value=(VtChChartType)21;
			selects[6].sName="2dHiLo";
			selects[6].Value=(VtChChartType)20;
			selects[7].sName="2dHorizontalBar";
			selects[7].Value=(VtChChartType)11;
			selects[8].sName="2dLine";
			selects[8].Value=(VtChChartType)3;
			selects[9].sName="2dPie";
			selects[9].Value=(VtChChartType)14;
			selects[10].sName="2dPolar";
			selects[10].Value=(VtChChartType)17;
			selects[11].sName="2dRadar";
			selects[11].Value=(VtChChartType)18;
			selects[12].sName="2dStep";
			selects[12].Value=(VtChChartType)7;
			selects[13].sName="2dXY";
			selects[13].Value=(VtChChartType)16;
			selects[14].sName="3dArea";
			selects[14].Value=(VtChChartType)4;
			selects[15].sName="3dBar";
			selects[15].Value=(VtChChartType)0;
			selects[16].sName="3dClusteredBar";
			selects[16].Value=(VtChChartType)12;
			selects[17].sName="3dCombination";
			selects[17].Value=(VtChChartType)8;
			selects[18].sName="3dDoughnut";
			selects[18].Value=(VtChChartType)15;
			selects[19].sName="3dGantt";
			selects[19].Value=(VtChChartType)22;
			selects[20].sName="3dHorizontalBar";
			selects[20].Value=(VtChChartType)10;
			selects[21].sName="3dLine";
			selects[21].Value=(VtChChartType)2;
			selects[22].sName="3dPie";
			selects[22].Value=(VtChChartType)13;
			selects[23].sName="3dScatter";
			selects[23].Value=(VtChChartType)25;
			selects[24].sName="3dStep";
			selects[24].Value=(VtChChartType)6;
			selects[25].sName="3dSurface";
			selects[25].Value=(VtChChartType)23;
			selects[26].sName="3dXYZ";
			selects[26].Value=(VtChChartType)26;
		}
		
		protected override void clsInit()
		{
			objProperty=new PropChartType();
		}
		/// <summary>
		/// Strict unbox: only a boxed VtChChartType can match. Null and boxed ints return false,
		/// because the catch swallows the cast failure.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if(x==null)
				return false;
			bool bRet=false;
			try
			{
				VtChChartType vv=(VtChChartType)x;
				for(int i=0; i<selects.Length;i++)
				{
					if((VtChChartType)selects[i].Value==vv)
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

		public PropChartTypeDesc()
		{
		}
		public PropChartTypeDesc(int idx,bool common,object sample):base(idx, common, sample)
		{
		}
		/// <summary>
		/// Returns -1 when the current value is not listed. The cast throws if getValue returns
		/// something other than a boxed VtChChartType.
		/// </summary>
		public override int SelectIndex()
		{
			VtChChartType obj=(VtChChartType)this.objProperty.getValue();
			for(int i=0;i<PropChartTypeDesc.selects.Length;i++)
			{
				if((VtChChartType)PropChartTypeDesc.selects[i].Value==obj)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Callers share this static array, so they must not modify it.
		/// </summary>
		public override stPropertySelection[] GetSelectionList()
		{
			return PropChartTypeDesc.selects;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override string ToDispString()
		{
			return ToString((object)objProperty.getCoreValue());
		}
	}
}
