/*
 * Holds an image selection style as an enumImgSelType property value, defaulting to Simple.
 * Incoming values are checked against the three entries in PropImgSelTypeDesc, and any others
 * become Simple. Serialization writes the enum as an int under "d" and reads it back through
 * ToImgSelType. Display text is the label from the list.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;
using ImgeditLibCtl;

namespace TalveNex
{
    [Serializable]
    public class PropImgSelType : clsProperty, ISerializable, ICloneable
    {
               /// <summary>
               /// Null, other types and unlisted numbers return Simple. The listed None value is
               /// kept as None, not replaced by the default.
               /// </summary>
               public static enumImgSelType ToImgSelType(object p)
        {
            if (PropImgSelTypeDesc.IsValidValue(p))
            {
                return (enumImgSelType)(p);
            }

            return enumImgSelType.Simple;
        }


        #region implicit ICloneable
        object ICloneable.Clone()
        {
            return Clone2();
        }
        //Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Saved as int; an unlisted value in oValue would be written as Simple.
            int i = (int)ToImgSelType(oValue);
            info.AddValue("d", i);

        }
        protected PropImgSelType(SerializationInfo info, StreamingContext context)
        {
            int i = info.GetInt32("d");
            // The int is unboxed as enumImgSelType during validation. Unknown numbers load as
            // Simple.
            oValue = ToImgSelType(i);
        }
        //Serialization
        #endregion


        public PropImgSelType() {oValue = enumImgSelType.Simple;}
        public PropImgSelType(object p) { oValue = ToImgSelType(p); }     
       
        /// <summary>
        /// A rejected value returns false and leaves the current value in place.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (PropImgSelTypeDesc.IsValidValue(oVal))
            {
                oValue = ToImgSelType(oVal);
                return true;
            }

            return false;
        }


        public override object getCoreValue()
        {
            return oValue;
        }



        public override string ToString() {return ToDispString();}

        public override string ToDispString()
        {
            // For example, Frame shows "Frame"; an unlisted value shows an empty string.
            return PropImgSelTypeDesc.ToString(oValue);
        }

    }
}
