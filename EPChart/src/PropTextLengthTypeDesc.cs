/*
 * Keeps a two-entry table, Device and Virtual, that maps VtTextLengthType values to display names
 * and is built once by the static constructor. ToString, IsValidValue, SelectIndex and
 * GetSelectionList all use that table, and PropTextLengthType uses IsValidValue and ToString to
 * check and show its value.
 */
using System;
using MSChart20Lib;
using CyvoLix;

namespace EPChart
{
	public class PropTextLengthTypeDesc: clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;

		/// <summary>
		/// Returns "Device" or "Virtual" for a matching value and an empty string for any other
		/// int. When v is null or cannot be unboxed as an int, it returns the exception message.
		/// </summary>
		static public  string ToString(object v)
		{
			string sRet="";
			try
			{
				VtTextLengthType iv2=(VtTextLengthType) (int) v;
				for(int i=0; i<selects.Length;i++)
				{
					if(iv2==(VtTextLengthType) (int)selects[i].Value) 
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
		
		static PropTextLengthTypeDesc()
		{
			selects =new stPropertySelection[2];
			selects[0].sName="Device";
			selects[0].Value=VtTextLengthType.VtTextLengthTypeDevice;
			selects[1].sName="Virtual";
			selects[1].Value=VtTextLengthType.VtTextLengthTypeVirtual;
		}
		
		
		
		protected override void clsInit()
		{
			objProperty=new PropTextLengthType();
		}
		public static bool IsValidValue(object x)
		{
			if(x==null)
				return false;
			bool bRet=false;
			try
			{
				VtTextLengthType vv=(VtTextLengthType)x;
				for(int i=0; i<selects.Length;i++)
				{
					if((VtTextLengthType)selects[i].Value==vv)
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

        public PropTextLengthTypeDesc()
		{
		}
        public PropTextLengthTypeDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		/// <summary>
		/// Returns 0 for Device, 1 for Virtual, and -1 for a value outside the table.
		/// </summary>
		public override int SelectIndex()
		{
			VtTextLengthType obj=(VtTextLengthType)this.objProperty.getValue();
			for(int i=0;i<selects.Length;i++)
			{
				if((VtTextLengthType)selects[i].Value==obj)
				{
					return i;
				}
			}
			return -1;
		}

		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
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
