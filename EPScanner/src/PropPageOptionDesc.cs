/*
 * Supplies the seven page options, with their display names, to the property framework and answers
 * validation and name lookups for PropPageOption. The static constructor builds one table that
 * every instance shares. Each instance edits its own PropPageOption created in clsInit and offers
 * only selection from the list.
 */
using System;
using System.Windows.Forms;
using ScanLibCtl;
using CyvoLix;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropPageOptionDesc.
	/// </summary>
	public class PropPageOptionDesc:CyvoLix.clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Sorted by display name. The prompting and non-prompting variants are separate entries,
		/// e.g. CreateNewFile at index 1 and PromptToCreateNewFile at 5.
		/// </summary>
		private static stPropertySelection[] selects;
	
		static PropPageOptionDesc()
		{	
			selects=new stPropertySelection[7];
			selects[0].sName="AppendPages";
			selects[0].Value=PageOptionConstants.APPEND_TO_PAGES;
			selects[1].sName="CreateNewFile";
			selects[1].Value=PageOptionConstants.NO_PROMPT_CREATE_NEW_FILE;
			selects[2].sName="InsertPages";
			selects[2].Value=PageOptionConstants.INSERT_TO_PAGES;
			selects[3].sName="OverwriteAllPages";
			selects[3].Value=PageOptionConstants.NO_PROMPT_OVERWRITE_ALL_PAGES;
			selects[4].sName="OverwritePages";
			selects[4].Value=PageOptionConstants.NO_PROMPT_OVERWRITE_PAGES;
			selects[5].sName="PromptToCreateNewFile";
			selects[5].Value=PageOptionConstants.PROMPT_CREATE_NEW_FILE;
			selects[6].sName="PromptToOverwritePages";
			selects[6].Value=PageOptionConstants.PROMPT_OVERWRITE_PAGES;
		}

		/// <summary>
		/// Linear search that stops at the first match. Unmatched values give an empty string, and
		/// cast failures give the exception text instead of propagating.
		/// </summary>
		public static string ToString(object v)
		{
			string sRet="";
			try
			{
				PageOptionConstants x = (PageOptionConstants)v;
				for (int i=0;i<selects.Length;i++)
				{
					if (x == (PageOptionConstants)selects[i].Value)
					{
						sRet = selects[i].sName;
						break;
					}
				}
			}
			catch(System.Exception e)
			{
				sRet = e.Message;
			}
			return sRet;
		}
		
		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		protected override void clsInit()
		{
			objProperty=new PropPageOption();	
		}

		public PropPageOptionDesc():base()
		{
		}
	
		public PropPageOptionDesc(int idx, bool common, object sample):base(idx, common, sample)
		{
		}
		
		/// <summary>
		/// Runs the same scan as ToString but reports only whether a match exists. It returns false
		/// for null or for a value of another type.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if (x == null) return false;
			bool bRet=false;
			try	
			{
				PageOptionConstants zv = (PageOptionConstants)x;
				for (int i=0;i<selects.Length;i++)
				{
					if ((PageOptionConstants)selects[i].Value == zv)
					{
						bRet=true;
						break;
					}
				}
			}
			catch
			{}
			return bRet;
		}

		/// <summary>
		/// For PROMPT_OVERWRITE_PAGES this returns 6; an unlisted value returns -1.
		/// </summary>
		public override int SelectIndex()
		{
			PageOptionConstants zv = (PageOptionConstants)objProperty.getValue();
			for (int i=0;i<selects.Length;i++)
			{
				if ((PageOptionConstants)selects[i].Value == zv)
				{
					return i;
				}
			}
			return -1;
		}

		public override CyvoLix.stPropertySelection[] GetSelectionList()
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
