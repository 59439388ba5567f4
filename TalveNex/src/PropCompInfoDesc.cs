/*
 * Describes the compression options property to the property framework. It creates a PropCompInfo
 * as the backing property and turns off in-place editing. Instead, changes go through a modal
 * dialog that edits a CompInfo and writes the result back through setProperty. Its static
 * IsValidValue accepts only CompInfo instances and is the check PropCompInfo.setProperty relies
 * on.
 */
using System;
using System.Windows.Forms;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	public class PropCompInfoDesc : clsPropertyDesc, ICloneable
	{
        #region clsInit
        protected override void clsInit()
        {
            objProperty = new PropCompInfo();
        }
        #endregion


        public PropCompInfoDesc()
        {
        }
        public PropCompInfoDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }



        #region ICloneable Members
        object ICloneable.Clone()
        {
            return Clone2();
        }


        /// <summary>
        /// Null and every other type, including integers, return false.
        /// </summary>
        static public bool IsValidValue(object v)
        {
            if (v == null)
            {
                return false;
            }

            if (v is CompInfo)
            {
                return true;
            }

            return false;
        }

        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            CompInfo C;
            // The current value passes through ToCompInfo, so a missing or unusable value opens
            // the dialog with the default value 0.
            C = PropCompInfo.ToCompInfo(objProperty.getCoreValue());

            //edit in property dialog
            dlgCompInfo F = new dlgCompInfo();
            F.LoadData(C);

            DialogResult R = F.ShowDialog(frmOwner);

            // On any result other than OK, retValue is left untouched and false is returned.
            if (R == DialogResult.OK)
            {
                C = F.objRet;
                retValue = C;
                // The value is both returned through retValue and stored directly. True is
                // returned even if setProperty rejects it, for example when objRet is not a
                // CompInfo.
                objProperty.setProperty(retValue);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Together with useSelectionDialog returning true, this sends all edits through
        /// showSelectionDialog.
        /// </summary>
        public override bool allowInPlaceEditing()
        {
            return false;
        }
        public override bool useSelectionDialog()
        {
            return true;
        }

        #endregion

	}
}
