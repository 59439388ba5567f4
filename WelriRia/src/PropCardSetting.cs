/*
 * Wraps a GemPlusCard as the value of a settings property. Each constructor and setProperty leave
 * oValue holding a card, GetObjectData and ToDispString put a default card in place of a missing
 * one, and serialization stores the card whole under the key "v".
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
    public class PropCardSetting : PropClientSettings, ISerializable, ICloneable
    {
        public PropCardSetting()
        {
            oValue = new GemPlusCard(); 
        }

        public PropCardSetting( object p )
        {
            // Null or any object other than a GemPlusCard yields a new default card rather than an
            // error.
            if (p == null)
            {
                oValue = new GemPlusCard();
                return;
            }
            if (p is GemPlusCard)
            {
                oValue = p;
            }
            else
            {
                oValue = new GemPlusCard();
            }
        }

        #region "Configuration interface must be override"


        public override bool setProperty(object oVal)
        {
            // Anything but a GemPlusCard returns false and leaves oValue unchanged.
            if (oVal != null && oVal is GemPlusCard )
            {
                oValue = oVal;
                return true;
            }
            else
                return false;
        }
        #endregion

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
            GemPlusCard obj = oValue as GemPlusCard; 
            if (obj == null) {
                obj = new GemPlusCard(); 
                oValue = obj;
            }

            info.AddValue("v", obj, typeof(GemPlusCard));
        }
        //retrieve serial data from cache
        protected PropCardSetting(SerializationInfo info, StreamingContext context)
            : base()
        { 
            oValue = (GemPlusCard)info.GetValue("v", typeof(GemPlusCard));
        }
        #endregion

        public override string ToDispString()
        {
            GemPlusCard gemObj = oValue as GemPlusCard;
            if (gemObj == null)
            {
                gemObj = new GemPlusCard();
                oValue = gemObj;
            }

            // Shows the card type description and the configured port, ending in " - Port 3" when
            // ComPort is 3.
            return PropSmartCardTypeDesc.ToString(gemObj.cardType) + " - Port " + gemObj.objConfig.ComPort.ToString();
        }

        public override string ToString()
        {
            return ToDispString();
        }
    }
}
