/*
 * Lists the 27 chart types a property editor can offer, each as a short display name paired with
 * its VtChChartType value. The static constructor builds the shared table once. ToString turns a
 * value into its name, IsValidValue checks membership, SelectIndex finds the current value's
 * position, and GetSelectionList returns the table itself. PropChartType relies on IsValidValue
 * and ToString to check and show its value, so removing an entry here makes that value fall back
 * to 3dBar there.
 */
using System;
using MSChart20Lib;
using CyvoLix;

namespace EPChart
{
	public class PropChartTypeDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;

		/// <summary>
		/// Returns the name of the first entry whose value equals v unboxed as an int, or an empty
		/// string if none matches; for example, VtChChartType2dPie gives "2dPie". A null v, or one
		/// that cannot be unboxed as an int, returns the exception message instead.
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
			// The length must equal the 27 entries filled below, indices 0 to 26.
			selects =new stPropertySelection[27];

			selects[0].sName="2dArea";
			selects[0].Value=VtChChartType.VtChChartType2dArea;
			selects[1].sName="2dBar";
			selects[1].Value=VtChChartType.VtChChartType2dBar;
			selects[2].sName="2dBubble";
			selects[2].Value=VtChChartType.VtChChartType2dBubble;
			selects[3].sName="2dCombination";
			selects[3].Value=VtChChartType.VtChChartType2dCombination;
			selects[4].sName="2dContour";
			selects[4].Value=VtChChartType.VtChChartType2dContour;
			selects[5].sName="2dGantt";
			selects[5].Value=VtChChartType.VtChChartType2dGantt;
			selects[6].sName="2dHiLo";
			selects[6].Value=VtChChartType.VtChChartType2dHiLo;
			selects[7].sName="2dHorizontalBar";
			selects[7].Value=VtChChartType.VtChChartType2dHorizontalBar;
			selects[8].sName="2dLine";
			selects[8].Value=VtChChartType.VtChChartType2dLine;
			selects[9].sName="2dPie";
			selects[9].Value=VtChChartType.VtChChartType2dPie;
			selects[10].sName="2dPolar";
			selects[10].Value=VtChChartType.VtChChartType2dPolar;
			selects[11].sName="2dRadar";
			selects[11].Value=VtChChartType.VtChChartType2dRadar;
			selects[12].sName="2dStep";
			selects[12].Value=VtChChartType.VtChChartType2dStep;
			selects[13].sName="2dXY";
			selects[13].Value=VtChChartType.VtChChartType2dXY;
			selects[14].sName="3dArea";
			selects[14].Value=VtChChartType.VtChChartType3dArea;
			selects[15].sName="3dBar";
			selects[15].Value=VtChChartType.VtChChartType3dBar;
			selects[16].sName="3dClusteredBar";
			selects[16].Value=VtChChartType.VtChChartType3dClusteredBar;
			selects[17].sName="3dCombination";
			selects[17].Value=VtChChartType.VtChChartType3dCombination;
			selects[18].sName="3dDoughnut";
			selects[18].Value=VtChChartType.VtChChartType3dDoughnut;
			selects[19].sName="3dGantt";
			selects[19].Value=VtChChartType.VtChChartType3dGantt;
			selects[20].sName="3dHorizontalBar";
			selects[20].Value=VtChChartType.VtChChartType3dHorizontalBar;
			selects[21].sName="3dLine";
			selects[21].Value=VtChChartType.VtChChartType3dLine;
			selects[22].sName="3dPie";
			selects[22].Value=VtChChartType.VtChChartType3dPie;
			selects[23].sName="3dScatter";
			selects[23].Value=VtChChartType.VtChChartType3dScatter;
			selects[24].sName="3dStep";
			selects[24].Value=VtChChartType.VtChChartType3dStep;
			selects[25].sName="3dSurface";
			selects[25].Value=VtChChartType.VtChChartType3dSurface;
			selects[26].sName="3dXYZ";
			selects[26].Value=VtChChartType.VtChChartType3dXYZ;
		}
		
		protected override void clsInit()
		{
			objProperty=new PropChartType();
		}
		/// <summary>
		/// Null gives false; otherwise x is cast to VtChChartType and compared with each entry. A
		/// failed cast is caught and returns false, so PropChartType treats it like an unlisted
		/// value.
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
		/// Gives the table index of the described property's value, or -1 when it is not listed;
		/// 3dBar, the PropChartType default, gives 15.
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
			return ToString(objProperty.getCoreValue());
		}
	}
}
