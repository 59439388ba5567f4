/*
 * Holds an image file type as a FileTypeConstants property value, defaulting to BMP. Every
 * incoming value is checked against the nine entries in PropFileTypeDesc, and anything else
 * becomes BMP. Serialization writes the enum as an int under "d" and rebuilds it through the same
 * conversion. Display text is the list label.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	[Serializable]
    public class PropFileType : clsProperty, ISerializable, ICloneable	//--
	{
        /// <summary>
        /// Null, values of other types and unlisted numbers all return BMP rather than failing.
        /// </summary>
        public static FileTypeConstants ToFileType(object p)
        {
            if (PropFileTypeDesc.IsValidValue(p))
            {
                return (FileTypeConstants)(p);
            }

            return FileTypeConstants.BMP;
        }


        #region implicit ICloneable
        object ICloneable.Clone()
        {
            return Clone2();
        }
        //Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Written as a plain int; an unlisted value in oValue would be saved as BMP.
            int i = (int)ToFileType(oValue);
            info.AddValue("d", i);

        }
        protected PropFileType(SerializationInfo info, StreamingContext context)
        {
            int i = info.GetInt32("d");
            // The saved int is unboxed as FileTypeConstants in IsValidValue. An unknown number
            // loads as BMP.
            oValue = ToFileType(i);
        }
        //Serialization
        #endregion


		public PropFileType() {oValue = FileTypeConstants.BMP;}
        public PropFileType(object p) { oValue = ToFileType(p); }     

        /// <summary>
        /// Returns false and keeps the previous value for anything outside the list.
        /// </summary>
        public override bool setProperty(object oVal)
		{
            if (PropFileTypeDesc.IsValidValue(oVal))
            {
                oValue = ToFileType(oVal);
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
            // For example, TIFF shows "TIFF"; an unlisted value shows an empty string.
            return PropFileTypeDesc.ToString(oValue);
        }
	}


}
