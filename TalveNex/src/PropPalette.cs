/*
 * Holds an image palette setting as an ImagePaletteConstants property value, defaulting to
 * Greyscale. PropPaletteDesc.IsValidValue decides which values are kept. Any value it rejects,
 * including null, is replaced by Greyscale in ToPalette. Serialization writes the enum as an int
 * under "d" and reads it back through ToPalette. Display text comes from PropPaletteDesc.ToString.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	[Serializable]
    public class PropPalette : clsProperty, ISerializable, ICloneable	//--
	{
        /// <summary>
        /// Casts only after PropPaletteDesc.IsValidValue accepts the value. Otherwise returns
        /// Greyscale.
        /// </summary>
        public static ImagePaletteConstants ToPalette(object p)
        {
            if (PropPaletteDesc.IsValidValue(p))
            {
                return (ImagePaletteConstants)(p);
            }

            return ImagePaletteConstants.Greyscale ;
        }


        #region implicit ICloneable
        object ICloneable.Clone()
        {
            return Clone2();
        }
        //Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Saved as int, so a value rejected by validation would be written as Greyscale.
            int i = (int)ToPalette(oValue);
            info.AddValue("d", i);

        }
        protected PropPalette(SerializationInfo info, StreamingContext context)
        {
            int i = info.GetInt32("d");
            // The saved int goes through the same validation; a rejected number loads as
            // Greyscale.
            oValue = ToPalette(i);
        }
        //Serialization
        #endregion


        public PropPalette() {oValue = ImagePaletteConstants.Greyscale;}     
        public PropPalette(object p) { oValue = ToPalette(p); }

        /// <summary>
        /// Returns false and keeps the previous palette when validation rejects the value.
        /// </summary>
        public override bool setProperty(object oVal)
		{
            if (PropPaletteDesc.IsValidValue(oVal))
            {
                oValue = ToPalette(oVal);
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
            // The text comes entirely from PropPaletteDesc.ToString for the current value.
            return PropPaletteDesc.ToString(oValue);
        }

    }


}
