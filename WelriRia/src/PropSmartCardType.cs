/*
 * Holds an enumSmartCardType as a property value. Any value PropSmartCardTypeDesc.IsValidValue
 * rejects becomes GemPlusGPM103 in the constructors and in GetObjectData, while setProperty
 * refuses it. Serialization stores the value as an int under "d".
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms; //used to reference form control
using System.Reflection;   // assembly
using System.Runtime.CompilerServices;


namespace WelriRia
{
    [Serializable()]
    public class PropSmartCardType : CyvoLix.clsProperty, ISerializable, ICloneable
    {

        public static enumSmartCardType ToSmartCardType(object p)
        {
            if (PropSmartCardTypeDesc.IsValidValue(p))
            {
                return (enumSmartCardType)p;
            }
            else
            {
                return enumSmartCardType.GemPlusGPM103;
            }
        }

        public PropSmartCardType()
            : base()
        {
            oValue = enumSmartCardType.GemPlusGPM103;
        }

        public PropSmartCardType(object p)
            : base()
        {
            oValue = ToSmartCardType(p);
        }

        #region "ICloneable" 
        object ICloneable.Clone()
        {
            return this.Clone2();
        }
        #endregion


        #region "ISerialize" 
        //serialize data in binary to file
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // An invalid oValue is written as GemPlusGPM103's number.
            int smartCardType = (int)ToSmartCardType(oValue);// decide by the SmartCardType
            info.AddValue("d", smartCardType); 
        }
        //retrieve serial data from cache
        protected PropSmartCardType(SerializationInfo info, StreamingContext context)
        {
            int smartCardType = info.GetInt32("d");
            // The stored int passes through ToSmartCardType, so a number IsValidValue rejects
            // comes back as GemPlusGPM103.
            oValue = ToSmartCardType(smartCardType);
        }
        #endregion

        #region "object interface"

        public override bool setProperty(object oVal)
        {
            // On false, oValue keeps its previous value.
            if (PropSmartCardTypeDesc.IsValidValue(oVal))
            {
                this.oValue = ToSmartCardType(oVal);
                return true;
            }
            else
            {
                return false;
            }
        }

        public override object getCoreValue()
        {
            return oValue;
        }

        public override string ToString()
        {
            return ToDispString();
        }

        public override string ToDispString()
        {
            return PropSmartCardTypeDesc.ToString(oValue);
        }
        #endregion
    }
}
