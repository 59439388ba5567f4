/*
 * Property descriptor backed by a PropStruct; the editor queries are answered by an EPValueWrapper
 * built from the property's current value.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	#region Sample for clsPropertyDesc inheritance
	/// <summary>
	/// Summary description for PropStructDesc.
	/// </summary>
	public class PropStructDesc : clsPropertyDesc, System.ICloneable
	{
		protected override void clsInit()
		{
			objProperty=new PropStruct();
		}

		public PropStructDesc()
		{
		}

		public PropStructDesc(int idx, bool common, object sample): base(idx, common, sample)
		{
		}

		public object Clone()
		{
			return Clone2();
		}

		public override bool allowInPlaceEditing()
		{
			return PropStruct.ToEPValueWrapper(objProperty.getValue()).allowInPlaceEditing();
		}
		public override bool useSelectionDialog()
		{
			return PropStruct.ToEPValueWrapper(objProperty.getValue()).useSelectionDialog();
		}
		/// <summary>
		/// If getValue returns a wrapper, w is that same object and the dialog edits it directly.
		/// On OK the property takes w's type and value and retValue becomes w. On cancel, retValue
		/// keeps the value read at the start.
		/// </summary>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			retValue=objProperty.getValue();
			EPValueWrapper w=PropStruct.ToEPValueWrapper(retValue);
			if(w.showSelectionDialog(frmOwner, ref retValue))
			{
				objProperty.setTypeAndValue(w);
				retValue=w;
				return true;
			}
			else return false;
		}
	}
	#endregion
}
