/*
 * Describes the screen saver property for the property editor. Values are edited only through
 * dlgKioskScreenSaver, never in place, and a new descriptor starts with an empty PropScreenSaver.
 */
using System;
using System.Windows.Forms;
using CyvoLix;

namespace BrinoZa
{
	public class PropScreenSaverDesc : clsPropertyDesc, System.ICloneable
	{
		protected override void clsInit() {
			objProperty = new PropScreenSaver();
		}
		
		public PropScreenSaverDesc() {
		}
		public PropScreenSaverDesc(int idx, bool common, object sample) : base(idx, common, sample) {
		}		
		
		object System.ICloneable.Clone()
		{
			return this.Clone2();
		}

		public static bool IsValidValue(object v) {
			return (v!=null && v is KioskScreenSaver);
		}

		/// <summary>
		/// The dialog is loaded with the current schedule. Only on OK is its result both stored in
		/// the property and handed back through retValue, and the method then returns true.
		/// </summary>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue) {
			KioskScreenSaver obj = PropScreenSaver.ToKioskScreenSaver(objProperty.getCoreValue());
			dlgKioskScreenSaver dlg = new dlgKioskScreenSaver();
			dlg.LoadData(obj);
			if (clsAppGlobals.ShowModule(dlg, frmOwner)==DialogResult.OK) {
				objProperty.setProperty(dlg.objRet);
				retValue = dlg.objRet;
				return true;
			}
			return false;
		}

		public override bool allowInPlaceEditing() {
			return false;
		}

		public override bool useSelectionDialog() {
			return true;
		}

	
	}
}
