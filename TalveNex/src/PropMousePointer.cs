/*
 * Holds a mouse pointer style as a MousePointerConstants property value, defaulting to Arrow.
 * Every incoming value is validated against the 26 entries in PropMousePointerDesc, and unlisted
 * ones become Arrow. Serialization writes the enum as an int under "d" and reads it back through
 * the same conversion. Display text is the list label.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;
using ImgeditLibCtl;

namespace TalveNex
{
    [Serializable]
    public class PropMousePointer : clsProperty, ISerializable, ICloneable	//--
	{
        /// <summary>
        /// Null, other types and unlisted numbers return Arrow. Custom and Default are listed, so
        /// they are kept as they are.
        /// </summary>
        public static  MousePointerConstants ToMousePointer(object p)
        {
            if (PropMousePointerDesc.IsValidValue(p))
            {
                return (MousePointerConstants)(p);
            }

            return MousePointerConstants.Arrow ;
        }


        #region implicit ICloneable
        object ICloneable.Clone()
        {
            return Clone2();
        }
        //Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Written as int; an unlisted value in oValue is saved as Arrow.
            int i = (int)ToMousePointer(oValue);
            info.AddValue("d", i);

        }
        protected PropMousePointer(SerializationInfo info, StreamingContext context)
        {
            int i = info.GetInt32("d");
            // The int is unboxed as MousePointerConstants in IsValidValue; unknown numbers load as
            // Arrow.
            oValue = ToMousePointer(i);
        }
        //Serialization
        #endregion


        public PropMousePointer() {oValue = MousePointerConstants.Arrow;}
        public PropMousePointer(object p) { oValue = ToMousePointer(p); }     

        /// <summary>
        /// Returns false for values outside the list and keeps the previous pointer.
        /// </summary>
        public override bool setProperty(object oVal)
		{
            if (PropMousePointerDesc.IsValidValue(oVal))
            {
                oValue = ToMousePointer(oVal);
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
            // For example, IBeam shows "IBeam"; an unlisted value shows an empty string.
            return PropMousePointerDesc.ToString(oValue);
        }
	}


}
