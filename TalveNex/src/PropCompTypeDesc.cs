/*
 * Supplies the selection list for the compression type property. It has nine label and value pairs
 * built once in a static constructor. The same array drives label lookup, validation, the index of
 * the current value and the list offered for selection. A PropCompType is created as the backing
 * property. In-place editing is turned off.
 */
using System;
using System.Windows.Forms;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	public class PropCompTypeDesc : clsPropertyDesc, ICloneable
	{
        #region Selections
        /// <summary>
        /// Array order sets the indices returned by SelectIndex and the order of GetSelectionList.
        /// Field assignment on elements requires stPropertySelection to be a value type.
        /// </summary>
        static private stPropertySelection[] selects = new stPropertySelection[9];



        /// <summary>
        /// Runs before the first use of the class, so the static helpers always see a filled list.
        /// </summary>
        static PropCompTypeDesc()
        {
            selects[0].sName = "No Compression";
            selects[0].Value = enumCompType.NoCompression;

            selects[1].sName = "Group3(1D)";
            selects[1].Value = enumCompType.Group3_1D;

            selects[2].sName = "Group3(2D)(read only)";
            selects[2].Value = enumCompType.Group3_2D_read_only;

            selects[3].sName = "Group3(Modified Huffman)";
            selects[3].Value = enumCompType.Group3_Modified_Huffman;

            selects[4].sName = "Group4(2D)";
            selects[4].Value = enumCompType.Group4_2D;

            selects[5].sName = "JPEG";
            selects[5].Value = enumCompType.JPEG;

            selects[6].sName = "LZW";
            selects[6].Value = enumCompType.LZW;

            selects[7].sName = "PackBits";
            selects[7].Value = enumCompType.PackBits;

            // Reserved is listed under the label "Unknown", so it counts as a valid value and
            // survives setProperty and serialization.
            selects[8].sName = "Unknown";
            selects[8].Value = enumCompType.Reserved;



        }


        /// <summary>
        /// The first matching entry's label is returned. For example, LZW gives "LZW". A valid enum
        /// with no entry gives an empty string. An object that cannot be unboxed to enumCompType
        /// returns the exception message as the text.
        /// </summary>
        static public string ToString(object v)
        {
            string s = "";

            try
            {
                enumCompType e = (enumCompType)v;

                for (int i = 0; i < selects.Length; i++)
                {
                    if (e == (enumCompType)selects[i].Value)
                    {
                        s = selects[i].sName;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                //avoid exception from enum conversion -- just in case
                s = ex.Message;
            }
            return s;
        }
        #endregion Selections

        #region ICloneable Members
        object ICloneable.Clone()
        {
            return Clone2();
        }
        #endregion


        #region clsInit
        protected override void clsInit()
        {
            objProperty = new PropCompType();
        }
        #endregion


		public PropCompTypeDesc() {}
        public PropCompTypeDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        #region IsValidValue
        /// <summary>
        /// Null returns false before the cast. A failed unboxing, for example from a string or a
        /// long, is caught and also gives false. Only values present in selects return true.
        /// </summary>
        static public bool IsValidValue(object x)
        {
            if (x == null) { return false; }

            bool b = false;
            try
            {
                enumCompType e = (enumCompType)x;

                for (int i = 0; i < selects.Length; i++)
                {
                    if ((enumCompType)selects[i].Value == e)
                    {
                        b = true;
                        break;
                    }
                }
            }
            catch { }

            return b;
        }
        #endregion

        #region SelectIndex
        /// <summary>
        /// For example, Group4_2D returns 4. A value not in the list returns -1. The cast here has
        /// no try/catch, so a value that cannot be unboxed throws.
        /// </summary>
        override public int SelectIndex()
        {
            enumCompType e = (enumCompType)objProperty.getValue();

            for (int i = 0; i < selects.Length; i++)
            {
                if ((enumCompType)selects[i].Value == e)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Returns the shared static array itself, so any change to its elements affects every
        /// instance.
        /// </summary>
        override public stPropertySelection[] GetSelectionList()
        {
            return selects;
        }
        #endregion SelectIndex

        public override bool allowInPlaceEditing()
        {
            return false;
        }
        /// <summary>
        /// Shows the current value using the same lookup as the static ToString.
        /// </summary>
        public override string ToDispString()
        {
            return ToString(objProperty.getCoreValue());
        }
    }
}
