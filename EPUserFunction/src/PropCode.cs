/*
 * Wraps a SourceCode value as an editable property: PropCode holds it and PropCodeDesc says how it
 * is edited. Values come in through setProperty, which accepts only SourceCode instances, or
 * through the coding dialog. Every read goes through ToSourceCode, so callers always get a
 * non-null SourceCode. Cloning copies the code through SourceCode.Clone, and serialization stores
 * it under the single key "c".
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

using CyvoLix;

namespace EPUserFunction
{
    [Serializable]
	public class PropCode : clsProperty, ICloneable, ISerializable
    {
        /// <summary>
        /// Null, or an object that is not a SourceCode (the failed cast is caught), yields a new
        /// empty SourceCode; a SourceCode is returned as the same reference, not a copy.
        /// </summary>
        public static SourceCode ToSourceCode(object v)
        {
            if (v == null) return new SourceCode();
            try
            {
                return (SourceCode)v;
            }
            catch
            {
            }
            return new SourceCode();
        }
        public PropCode()
        {
            oValue = new SourceCode();
        }
        public PropCode(object p)
        {
           oValue = ToSourceCode(p);
        }
        /**************** ICloneable **********************/
        object ICloneable.Clone() { return Clone2(); }
        public override clsProperty Clone2()
        {
            SourceCode sc = ToSourceCode(oValue);
            // SourceCode.Clone does not copy compiled state, so the new property gets its own
            // uncompiled copy of the code.
            return new PropCode( sc.Clone() );
        }
        /**************** Serializable support *****************/
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SourceCode sc = ToSourceCode(oValue);
            info.AddValue("c", sc, typeof(SourceCode));
            
        }
        protected PropCode(SerializationInfo info, StreamingContext context)
        {
            oValue = (SourceCode)info.GetValue("c", typeof(SourceCode));
        }
        //----
        public override bool setProperty(object oVal)
        {
            // Anything that is not a non-null SourceCode is refused with false, and the stored
            // value stays as it was.
            if (PropCodeDesc.IsValidValue(oVal))
            {
                oValue = ToSourceCode(oVal);
                return true;
            }
            return false;
        }
        public override object getCoreValue()
        {
            // Returns the held object itself, so whatever a caller does to it, such as compiling,
            // shows up in this property.
            return oValue;
        }
        public override string ToString()
        {
            return ToDispString();
        }
        public override string ToDispString()
        {
            return ToSourceCode(oValue).ToString();
        }
    }

    public class PropCodeDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropCode();
        }
        public PropCodeDesc()
            : base()
        {
        }
        public PropCodeDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        /**************** ICloneable **********************/
        object ICloneable.Clone() { return Clone2(); }

        /****************************/
        public static bool IsValidValue(object v)
        {
            if (v != null)
            {
                if (v is SourceCode) return true;
            }
            return false;
        }
        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            // The dialog starts from the current value; retValue is set and written back into the
            // property only when the user presses OK.
            object cp = objProperty.getCoreValue();
            SourceCode sc = PropCode.ToSourceCode(cp);

            dlgCoding dlg = new dlgCoding();
            dlg.LoadData(sc);

            if (dlg.ShowDialog(frmOwner) == DialogResult.OK)
            {
                retValue = dlg.objRet;
                objProperty.setTypeAndValue(retValue);
                return true;
            }
            return false;
        }

        /// <summary>
        /// In-place editing is off and the selection dialog is on, so code can only be edited
        /// through dlgCoding.
        /// </summary>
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
