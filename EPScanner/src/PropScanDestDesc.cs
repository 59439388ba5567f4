/*
 * Describes the scan-destination property as six ScanToConstants values with display names, held
 * in a static table shared by all instances. PropScanDest uses the static IsValidValue and
 * ToString. The instance members read the PropScanDest this descriptor creates in clsInit and
 * present the table as a fixed selection list.
 */
using System;
using System.Windows.Forms;
using ScanLibCtl;
using CyvoLix;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropScanDestDesc.
	/// </summary>
	public class PropScanDestDesc:CyvoLix.clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Positions 0 to 5 are the indexes SelectIndex returns. DisplayAndFile comes first,
		/// matching the starting value of PropScanDest.
		/// </summary>
		private static stPropertySelection[] selects;
	
		static PropScanDestDesc()
		{	
			selects=new stPropertySelection[6];
			selects[0].sName="DisplayAndFile";
			selects[0].Value=ScanToConstants.DISPLAY_AND_FILE;
			selects[1].sName="DisplayAndUseFileTemplate";
			selects[1].Value=ScanToConstants.DISPLAY_AND_USE_FILE_TEMPLATE;
			selects[2].sName="DisplayOnly";
			selects[2].Value=ScanToConstants.DISPLAY_ONLY;
			selects[3].sName="FaxOnly";
			selects[3].Value=ScanToConstants.FAX_ONLY;
			selects[4].sName="FileOnly";
			selects[4].Value=ScanToConstants.FILE_ONLY;
			selects[5].sName="UseFileTemplateOnly";
			selects[5].Value=ScanToConstants.USE_FILE_TEMPLATE_ONLY;
		}

		/// <summary>
		/// Returns "" when nothing matches and the exception message when the cast throws, so the
		/// caller gets a string in each case.
		/// </summary>
		public static string ToString(object v)
		{
			string sRet="";
			try
			{
				ScanToConstants x = (ScanToConstants)v;
				for (int i=0;i<selects.Length;i++)
				{
					if (x == (ScanToConstants)selects[i].Value)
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
			objProperty=new PropScanDest();	
		}

		public PropScanDestDesc():base()
		{
		}

	
		public PropScanDestDesc(int idx, bool common, object sample):base(idx, common, sample)
		{
		}
		
		/// <summary>
		/// Null is rejected before the cast. A boxed value that cannot be unboxed to
		/// ScanToConstants is caught and also gives false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if (x == null) return false;
			bool bRet=false;
			try	
			{
				ScanToConstants zv = (ScanToConstants)x;
				for (int i=0;i<selects.Length;i++)
				{
					if ((ScanToConstants)selects[i].Value == zv)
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
		/// Maps the current value to its table position, e.g. FILE_ONLY to 4, or -1 if it is not
		/// listed.
		/// </summary>
		public override int SelectIndex()
		{
			ScanToConstants zv = (ScanToConstants)objProperty.getValue();
			for (int i=0;i<selects.Length;i++)
			{
				if ((ScanToConstants)selects[i].Value == zv)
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

		/// <summary>
		/// Reads the core value of this descriptor's own property, so the text is the name of the
		/// current setting.
		/// </summary>
		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue());
		}
	}
}
