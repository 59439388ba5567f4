/*
 * Describes the compression-type property for the CyvoLix property framework. A static table pairs
 * display names with CompressionTypeConstants values and drives validation, display text and the
 * selection list. PropCompType calls the static IsValidValue and ToString, while the instance
 * members read the descriptor's own PropCompType created in clsInit. Values are chosen from the
 * list, since in-place editing is turned off.
 */
using System;
using System.Windows.Forms;
using ScanLibCtl;
using CyvoLix;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropCompTypeDesc.
	/// </summary>
	public class PropCompTypeDesc:CyvoLix.clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. An entry's position
		/// is the index SelectIndex reports, so reordering entries changes what each index means.
		/// </summary>
		private static stPropertySelection[] selects;
	
		static PropCompTypeDesc()
		{	
			selects=new stPropertySelection[7];
			selects[0].sName="CCITTGroup3 Fax (1D)";
			selects[0].Value=CompressionTypeConstants.FILE_COMPRESSION_CCITTGROUP3;
			selects[1].sName="CCITTGroup3 ModifiedHuffman (1D)";
			selects[1].Value=CompressionTypeConstants.FILE_COMPRESSION_CCITTGROUP3_2D;
			selects[2].sName="CCITTGroup4 Fax (2D)";
			selects[2].Value=CompressionTypeConstants.FILE_COMPRESSION_CCITTGROUP4;
			selects[3].sName="JPEG";
			selects[3].Value=CompressionTypeConstants.FILE_COMPRESSION_JPEG;
			selects[4].sName="LZW";
			selects[4].Value=CompressionTypeConstants.FILE_COMPRESSION_LZW;
			selects[5].sName="NoCompression";
			selects[5].Value=CompressionTypeConstants.FILE_COMPRESSION_NONE;
			selects[6].sName="PackedBits";
			selects[6].Value=CompressionTypeConstants.FILE_COMPRESSION_PACKED_BITS;
		}

		/// <summary>
		/// Returns the name of the first matching entry, or an empty string when nothing matches.
		/// When v cannot be cast, as for null, it returns the exception message instead of
		/// throwing.
		/// </summary>
		public static string ToString(object v)
		{
			string sRet="";
			try
			{
				CompressionTypeConstants x = (CompressionTypeConstants)v;
				for (int i=0;i<selects.Length;i++)
				{
					if (x == (CompressionTypeConstants)selects[i].Value)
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
			objProperty=new PropCompType();	
		}

		public PropCompTypeDesc():base()
		{
		}

	
		public PropCompTypeDesc(int idx, bool common, object sample):base(idx, common, sample)
		{
		}
		
		/// <summary>
		/// Null is rejected up front, and a cast failure is caught, so anything other than a listed
		/// CompressionTypeConstants gives false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if (x == null) return false;
			bool bRet=false;
			try	
			{
				CompressionTypeConstants zv = (CompressionTypeConstants)x;
				for (int i=0;i<selects.Length;i++)
				{
					if ((CompressionTypeConstants)selects[i].Value == zv)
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
		/// Maps the current value to its table position, e.g. FILE_COMPRESSION_LZW to 4, or -1 when
		/// it is not listed.
		/// </summary>
		public override int SelectIndex()
		{
			CompressionTypeConstants zv = (CompressionTypeConstants)objProperty.getValue();
			for (int i=0;i<selects.Length;i++)
			{
				if ((CompressionTypeConstants)selects[i].Value == zv)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the shared static array itself, not a copy, so a change made by a caller affects
		/// every descriptor and the validation.
		/// </summary>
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
