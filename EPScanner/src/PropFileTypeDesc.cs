/*
 * Lists the four file types offered for the file-type property and serves them to the property
 * framework as a selection list. The static table backs both validation and name lookup for
 * PropFileType. The instance members work on the PropFileType made in clsInit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ScanLibCtl;
using CyvoLix;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropFileTypeDesc.
	/// </summary>
	public class PropFileTypeDesc:CyvoLix.clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Index order is the order of the selection list and the numbering SelectIndex uses: AWD
		/// 0, BMP 1, JPEG 2, TIFF 3.
		/// </summary>
		private static stPropertySelection[] selects;
	
		static PropFileTypeDesc()
		{	
			selects=new stPropertySelection[4];
			selects[0].sName="AWD MicrosoftFax";
			selects[0].Value=FileTypeConstants.FILE_AWD;
			selects[1].sName="BMP Bitmap";
			selects[1].Value=FileTypeConstants.FILE_BMP;
			selects[2].sName="JPG File";
			selects[2].Value=FileTypeConstants.FILE_JPEG;
			selects[3].sName="TIFF";
			selects[3].Value=FileTypeConstants.FILE_TIFF;
		}

		/// <summary>
		/// Example: FILE_TIFF gives "TIFF"; a type not among the four gives an empty string; a
		/// failed cast gives the exception's message.
		/// </summary>
		public static string ToString(object v)
		{
			string sRet="";
			try
			{
				FileTypeConstants x = (FileTypeConstants)v;
				for (int i=0;i<selects.Length;i++)
				{
					if (x == (FileTypeConstants)selects[i].Value)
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
			objProperty=new PropFileType();	
		}

		public PropFileTypeDesc():base()
		{
		}

	
		public PropFileTypeDesc(int idx, bool common, object sample):base(idx, common, sample)
		{
		}
		
		/// <summary>
		/// The null check comes first and the catch swallows cast failures, so the result is false
		/// for anything but a listed FileTypeConstants.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if (x == null) return false;
			bool bRet=false;
			try	
			{
				FileTypeConstants zv = (FileTypeConstants)x;
				for (int i=0;i<selects.Length;i++)
				{
					if ((FileTypeConstants)selects[i].Value == zv)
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
		/// For a FILE_JPEG value this returns 2; an unlisted value returns -1.
		/// </summary>
		public override int SelectIndex()
		{
			FileTypeConstants zv = (FileTypeConstants)objProperty.getValue();
			for (int i=0;i<selects.Length;i++)
			{
				if ((FileTypeConstants)selects[i].Value == zv)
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
