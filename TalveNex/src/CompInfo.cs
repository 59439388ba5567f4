/*
 * Models an image compression options value as one integer of bit flags and turns it into readable
 * text. Each set bit adds its own label, and a zero value is shown as "Default". The value is
 * written to and read from serialization data as a single integer under the key "c". Cloning
 * copies that integer into a new instance. Property wrappers convert arbitrary objects into this
 * type before displaying or serializing them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	[Serializable]
    public class CompInfo :ISerializable, ICloneable
	{
        /// <summary>
        /// Bit set of compression options, where 0 means default. Bits 0x1 through 0x4000 each have
        /// a label in ToString. Any other bits are kept and serialized but never displayed.
        /// </summary>
        public int CompressionInfo = 0;



        public CompInfo()
        {
        }

        public override string ToString()
        {
            // Zero is checked first, so "Default" never appears together with flag labels.
            if (CompressionInfo == 0)
            {
                return "Default";
            }

            // Labels are appended in ascending bit order, each ending in a semicolon. For example,
            // 5 (0x1 | 0x4) yields "EOL;Prefixed EOL;".
            string s = "";

            if ((CompressionInfo & 1) != 0)
            { s += "EOL;"; }

            if ((CompressionInfo & 2) != 0)
            { s += "Packed Lines;"; }

            if ((CompressionInfo & 4) != 0)
            { s += "Prefixed EOL;"; }

            if ((CompressionInfo & 8) != 0)
            { s += "Compressed LTR;"; }

            if ((CompressionInfo & 0x10) != 0)
            { s += "Expand LTR;"; }

            if ((CompressionInfo & 0x20) != 0)
            { s += "Negate;"; }

            if ((CompressionInfo & 0x40) != 0)
            { s += "High Compression/High Quality (JPEG compression only);"; }

            if ((CompressionInfo & 0x80) != 0)
            { s += "High Compression/Medium Quality (JPEG compression only);"; }

            if ((CompressionInfo & 0x100) != 0)
            { s += "High Compression/Low Quality (JPEG compression only);"; }

            if ((CompressionInfo & 0x200) != 0)
            { s += "Medium Compression/High Quality (JPEG compression only);"; }

            if ((CompressionInfo & 0x400) != 0)
            { s += "Medium Compression/Medium Quality (JPEG compression only);"; }

            if ((CompressionInfo & 0x800) != 0)
            { s += "Medium Compression/Low Quality (JPEG compression only);"; }

            if ((CompressionInfo & 0x1000) != 0)
            { s += "Low Compression/High Quality (JPEG compression only);"; }

            if ((CompressionInfo & 0x2000) != 0)
            { s += "Low Compression/Medium Quality (JPEG compression only);"; }

            if ((CompressionInfo & 0x4000) != 0)
            { s += "Low Compression/Low Quality (JPEG compression only);"; }

            // A non-zero value with none of the 15 known bits set, such as 0x8000, returns an
            // empty string rather than "Default".
            return s;
        }


        //Serialization
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key "c" must match the one read in the deserialization constructor below.
            info.AddValue("c", CompressionInfo);
        }
        /// <summary>
        /// Called by the serializer to rebuild the instance; GetInt32 fails if "c" is missing from
        /// the data.
        /// </summary>
        protected CompInfo(SerializationInfo info, StreamingContext context)
        {
            CompressionInfo = info.GetInt32("c");
        }
        //Serialization

        #region implicit ICloneable
        public object Clone()
        {
            // Returns a new instance holding the same integer, so later changes to either object
            // do not affect the other.
            CompInfo PC = new CompInfo();
            PC.CompressionInfo = this.CompressionInfo;
            return PC;

        }
        #endregion implicit ICloneable



    }
}
