/*
 * Wraps a CompInfo as an editable property value held in the inherited oValue field. ToCompInfo
 * converts null, CompInfo instances and anything convertible to Int32 into a CompInfo, falling
 * back to a default instance. setProperty is stricter and accepts only CompInfo instances, using
 * PropCompInfoDesc.IsValidValue. Serialization stores the base class data first and then the value
 * as a CompInfo object under "c". Text shown for the property comes from CompInfo.ToString.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;
using ImgeditLibCtl;

namespace TalveNex
{
    [Serializable]
    public class PropCompInfo : clsProperty, ISerializable, ICloneable   //--
    {
        /// <summary>
        /// Never returns null. Failed or unusable input yields a fresh CompInfo with value 0.
        /// </summary>
        public static CompInfo ToCompInfo(object p)
        {
            if (p == null)
            {
                return new CompInfo();
            }

            if (p is CompInfo)
            {
                // The caller's own instance is returned, not a copy, so changes to the result also
                // change the argument.
                return p as CompInfo;
            }

            try
            {
                // Numeric or numeric-string input becomes the flag value. For example, 3 or "3"
                // gives EOL plus Packed Lines. Input Convert cannot handle throws, and the empty
                // catch drops through to the default.
                int ci = Convert.ToInt32(p);

                CompInfo C = new CompInfo();
                C.CompressionInfo = ci;

                return C;
            }
            catch
            {
            }

            return new CompInfo();
        }


        public PropCompInfo()
        {
            oValue = new CompInfo();
        }
        /// <summary>
        /// Unlike setProperty, this accepts integers because it goes through ToCompInfo.
        /// </summary>
        public PropCompInfo(object p)
        {
            oValue = ToCompInfo(p);
        }

        /// <summary>
        /// Only a CompInfo instance passes the check; an int such as 5 returns false and leaves
        /// oValue unchanged. The accepted object is stored by reference.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (PropCompInfoDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }

            return false;
        }




        //Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data must be added before "c", and the deserialization constructor reads it
            // back in the same way through base(info, context).
            base.GetObjectData(info, context);
            CompInfo I = ToCompInfo(oValue);
            info.AddValue("c", I, typeof(CompInfo));
        }
        protected PropCompInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // GetValue restores the CompInfo through its own serialization constructor.
            oValue = info.GetValue("c", typeof(CompInfo));
        }
        //Serialization

        #region implicit ICloneable
        public object Clone()
        {
            return Clone2();
        }


        public override string ToString() 
        {
            CompInfo I = ToCompInfo(oValue);
            return I.ToString();
        }

        public override string ToDispString()
        {
            return ToString();
        }
        #endregion
    }
}
