/*
 * Describes the card setting for the CyvoLix property framework: its property object is a
 * PropCardSetting, in-place editing is refused, and editing goes through a selection dialog that
 * opens the card's own Config form.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms; //used to reference form control
using System.Reflection;   // assembly
using System.Runtime.CompilerServices;

using CyvoLix;

namespace WelriRia
{
    [Serializable()]
    public class PropCardSettingDesc : PropClientSettingsDesc, ICloneable, ISerializable
    {
        protected override void clsInit()
        {
            objProperty = new PropCardSetting(); 
        }

        public PropCardSettingDesc()
        {
        }

        public PropCardSettingDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        #region "ICloneable"
        object ICloneable.Clone()
        {
            return this.Clone2();
        }
        #endregion

        public override bool showSelectionDialog(Form frmOwner, ref object retValue)
        {
            // The direct cast throws if the property value is not a GemPlusCard; on OK, retValue
            // gets that same card object, not a copy.
            GemPlusCard obj = (GemPlusCard)objProperty.getValue();
            if ( obj.Config ( frmOwner ) ) {
                retValue = obj;
                return true;
            }
            return false;
        }

        /*don't allow in-place editing */
        public override bool allowInPlaceEditing()
        {
            return false;
        }

        public override bool useSelectionDialog()
        {
            return true;
        }


        #region "ISerialize"
        //serialize data in binary to file
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        protected PropCardSettingDesc(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
