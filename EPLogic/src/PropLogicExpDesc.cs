/*
 * Describes a property whose value is a logic expression. clsInit backs it with a PropLogicExp,
 * and in-place editing is turned off so that all edits go through a modal dlgLogicExp dialog. That
 * dialog starts from the current value, and a confirmed result is both stored in the backing
 * property and handed back through retValue.
 */
namespace EPLogic
{
    using System;
    using System.Windows.Forms;

    using CyvoLix;



    public class PropLogicExpDesc : clsPropertyDesc, ICloneable
    {

        override protected void clsInit()
        {

            // Later reads and writes in showSelectionDialog go through this backing object.
            objProperty = new PropLogicExp();
        }

        public PropLogicExpDesc()
        {

        }


        public PropLogicExpDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {

        }


        object ICloneable.Clone()
        {

            return Clone2();
        }


        public static bool IsValidValue(object v)
        {

            // Only LogicExp instances pass; null or any other type returns false.
            if (v != null && v is LogicExp)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// override to call user selection dialog
        /// </summary>
        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {

            LogicExp o = PropLogicExp.ToLogicExp(objProperty.getCoreValue());

            dlgLogicExp frm = new dlgLogicExp();

            frm.LoadData(o);

            // On any result other than OK, neither retValue nor the stored value changes.
            if (clsAppGlobals.ShowModule(frm, frmOwner) == DialogResult.OK)
            {
                o = frm.objRet;


                retValue = o;

                objProperty.setProperty(retValue);
                return true;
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
