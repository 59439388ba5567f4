/*
 * Holds a page pixel format as a PageTypeConstants property value, defaulting to RGB24. Every
 * incoming value is checked against the seven entries in PropPageTypeDesc, and unlisted ones
 * become RGB24. Serialization writes the enum as an int under "d" and reads it back through the
 * same conversion. Display text is the list label.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	[Serializable]
    public class PropPageType : clsProperty, ISerializable, ICloneable	//--
	{
        /// <summary>
        /// Null, other types and unlisted numbers all return RGB24.
        /// </summary>
        public static PageTypeConstants ToPageType(object p)
        {
            if (PropPageTypeDesc.IsValidValue(p))
            {
                return (PageTypeConstants)(p);
            }

            return PageTypeConstants.RGB24;
        }


        #region implicit ICloneable
        object ICloneable.Clone()
        {
            return Clone2();
        }
        //Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Written as int; an unlisted value in oValue is saved as RGB24.
            int i = (int)ToPageType(oValue);
            info.AddValue("d", i);

        }
        protected PropPageType(SerializationInfo info, StreamingContext context)
        {
            int i = info.GetInt32("d");
            // The int is unboxed as PageTypeConstants during validation. Unknown numbers load as
            // RGB24.
            oValue = ToPageType(i);
        }
        //Serialization
        #endregion


		public PropPageType() {oValue = PageTypeConstants.RGB24;}
        public PropPageType(object p) { oValue = ToPageType(p); }     
        /// <summary>
        /// Rejected values return false without changing the current value.
        /// </summary>
        public override bool setProperty(object oVal)
		{
            if (PropPageTypeDesc.IsValidValue(oVal))
            {
                oValue = ToPageType(oVal);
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
            // For example, Gray8 shows "Gray8"; an unlisted value shows an empty string.
            return PropPageTypeDesc.ToString(oValue);
        }
	}


}
