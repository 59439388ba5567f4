/*
 * Describes the smart card type property for the property editor through a static selection list
 * that pairs display names with enumSmartCardType values. ToString, IsValidValue and SelectIndex
 * each scan that list for a matching value.
 */
using System;
using CyvoLix;

namespace WelriRia
{
	public class PropSmartCardTypeDesc : clsPropertyDesc,System.ICloneable
	{
		/// <summary>
		/// Filled once by the static constructor, and GetSelectionList returns this same array to
		/// every caller.
		/// </summary>
		static stPropertySelection[] selects = new stPropertySelection[1];
		static PropSmartCardTypeDesc()
		{
			selects[0].sName = "GemPlus - GPM103";
			selects[0].Value = enumSmartCardType.GemPlusGPM103;
		}

		/// <summary>
		/// A value that can't be cast to enumSmartCardType returns the exception's message as the
		/// display text, and a known type with no list entry returns an empty string.
		/// </summary>
		public static string ToString(object v)
		{
			string result="";
			try
			{
				enumSmartCardType x=(enumSmartCardType)v;
				for (int i=0;i<selects.Length;i++)
				{
					if (x==(enumSmartCardType)selects[i].Value)
					{
						result=selects[i].sName;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				result=ex.Message;
			}
			return result;
			
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		protected override void clsInit()
		{
			objProperty=new PropSmartCardType();
		}

		public PropSmartCardTypeDesc():base()
		{

		}


		public PropSmartCardTypeDesc(int idx,bool common,object sample):base(idx,common,sample)
		{
		}
		/// <summary>
		/// Null, a non-enum object or a value missing from the list all give false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if (x==null)
			{
				return false;
			}
			bool bresult=false;
			try
			{
				enumSmartCardType v=(enumSmartCardType)x;
				for (int i=0;i<selects.Length;i++)
				{
					if ((enumSmartCardType)selects[i].Value==v)
					{
						bresult=true;
						break;
					}
				} 
			}
			catch 
			{
			}
			return bresult;
		}
		/// <summary>
		/// Returns -1 when the stored type has no entry.
		/// </summary>
		public override int SelectIndex()
		{
			enumSmartCardType v=(enumSmartCardType)objProperty.getValue();
			for (int i=0;i<selects.Length;i++)
			{
				if ((enumSmartCardType)selects[i].Value==v)
				{
					return i;
				}
			}
			return -1;
		}
		public override stPropertySelection[]  GetSelectionList()
		{
			return selects;
		}


		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue()) ;
		}

	}
}
