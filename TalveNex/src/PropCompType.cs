/*
 * Holds a compression type as an enumCompType property value. Every incoming value is validated
 * against the list in PropCompTypeDesc, and any value not in that list becomes NoCompression.
 * Serialization writes the enum as an int under "d" and reads it back through the same conversion.
 * Display text is the list label returned by PropCompTypeDesc.ToString.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	[Serializable]
    public class PropCompType : clsProperty, ISerializable, ICloneable	//--
	{
        /// <summary>
        /// Returns the value unchanged only if it is one of the listed types. Null, other types and
        /// unlisted numbers all give NoCompression.
        /// </summary>
        public static enumCompType ToCompType(object p)
        {
            if (PropCompTypeDesc.IsValidValue(p))
            {
                return (enumCompType)(p);
            }

            return enumCompType.NoCompression;
        }


        #region implicit ICloneable
        object ICloneable.Clone()
        {
            return Clone2();
        }
        //Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stored as int, so the data holds no enum type. An unlisted value in oValue would be
            // written as NoCompression.
            int i = (int)ToCompType(oValue);
            info.AddValue("d", i);

        }
        protected PropCompType(SerializationInfo info, StreamingContext context)
        {
            int i = info.GetInt32("d");
            // The boxed int passes IsValidValue because unboxing an int to an int-based enum is
            // allowed. An unknown number read from the data becomes NoCompression.
            oValue = ToCompType(i);
        }
        //Serialization
        #endregion


		public PropCompType() {oValue = enumCompType.NoCompression;}
        public PropCompType(object p) { oValue = ToCompType(p); }     
        /// <summary>
        /// Rejected values return false and keep the previous value rather than resetting it to the
        /// default.
        /// </summary>
        public override bool setProperty(object oVal)
		{
            if (PropCompTypeDesc.IsValidValue(oVal))
            {
                oValue = ToCompType(oVal);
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
            // Returns the label from the selection list, such as "JPEG". An unlisted value gives
            // an empty string.
            return PropCompTypeDesc.ToString(oValue);
        }
	}


}
