/*
 * Lets the property framework edit scanner attributes through a dialog instead of in place. The
 * dialog needs both the current attributes and the capabilities reported by the owning Scanner.
 * Its result is written back into the descriptor's PropScannerAttributes.
 */
using System;
using System.Windows.Forms;
using CyvoLix;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropScannerAttributesDesc.
	/// </summary>
	public class PropScannerAttributesDesc:CyvoLix.clsPropertyDesc, ICloneable
	{
		protected override void clsInit()
		{
			objProperty=new PropScannerAttributes();	
		}

		public PropScannerAttributesDesc():base()
		{
		}

		public PropScannerAttributesDesc(int idx, bool common, object sample):base(idx, common, sample)
		{
		}

		object ICloneable.Clone()
		{
			return this.Clone2();
		}
	
		public static bool IsValidValue(object v)
		{
			if (v!=null && v is ScannerAttributes) return true;
			return false;
		}

		/// <summary>
		/// Returns false without showing anything when the owner is not a Scanner or reports no
		/// capability. When ShowModule returns OK, it stores dlg.objRet in retValue and in the
		/// property, then returns true.
		/// </summary>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			Scanner s = objProperty.owner as Scanner;
			if (s!=null)
			{
				ScannerCapability c = s.GetScannerCapability();
				if (c!=null)
				{
					ScannerAttributes d = PropScannerAttributes.ToScannerAttributes(objProperty.getCoreValue());
					dlgScannerAttributes dlg=new dlgScannerAttributes();
					dlg.LoadData(d,c);
					if (clsAppGlobals.ShowModule(dlg, frmOwner)== DialogResult.OK)
					{
						d = dlg.objRet;
						retValue = d;
						objProperty.setProperty(retValue);
						return true;
					}
				}
			}
			return false;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override bool useSelectionDialog()
		{
			return true;
		}
	}
}
