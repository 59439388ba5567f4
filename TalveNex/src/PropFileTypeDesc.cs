/*
 * Supplies the list of nine image file types for the file type property. It pairs each
 * FileTypeConstants value with a short label, built once in the static constructor. That one array
 * is used for label lookup, validation in IsValidValue, the index of the current value and the
 * list shown for selection. A PropFileType is created as the backing property. In-place editing is
 * turned off.
 */
using System;
using System.Windows.Forms;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	public class PropFileTypeDesc : clsPropertyDesc, ICloneable
	{
        
               
        #region Selections
        /// <summary>
        /// Entry order sets the indices from SelectIndex. BMP at index 0 is also the default in
        /// PropFileType.
        /// </summary>
        static private stPropertySelection[] selects = new stPropertySelection[9];



        /// <summary>
        /// Runs before any static member is used, so lookups never see an empty list.
        /// </summary>
        static PropFileTypeDesc()
        {
            selects[0].sName = "BMP";
            selects[0].Value = FileTypeConstants.BMP;

            selects[1].sName = "AWD";
            selects[1].Value = FileTypeConstants.AWD;

            selects[2].sName = "DCX";
            selects[2].Value = FileTypeConstants.DCX;

            selects[3].sName = "GIF";
            selects[3].Value = FileTypeConstants.GIF;

            selects[4].sName = "JPG";
            selects[4].Value = FileTypeConstants.JPG;

            selects[5].sName = "PCX";
            selects[5].Value = FileTypeConstants.PCX;

            selects[6].sName = "TIFF";
            selects[6].Value = FileTypeConstants.TIFF;

            selects[7].sName = "WIFF";
            selects[7].Value = FileTypeConstants.WIFF;

            selects[8].sName = "XIF";
            selects[8].Value = FileTypeConstants.XIF;


        }


        /// <summary>
        /// Returns the first matching label. For example, GIF gives "GIF". A valid enum with no
        /// entry gives an empty string. A value that cannot be unboxed gives the exception message
        /// as the text.
        /// </summary>
        static public string ToString(object v)
        {
            string s = "";

            try
            {
                FileTypeConstants e = (FileTypeConstants)v;

                for (int i = 0; i < selects.Length; i++)
                {
                    if (e == (FileTypeConstants)selects[i].Value)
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
            objProperty = new PropFileType();
        }
        #endregion


		public PropFileTypeDesc() {}
        public PropFileTypeDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        #region IsValidValue
        /// <summary>
        /// Null returns false before the cast. Anything that cannot be unboxed to FileTypeConstants
        /// is caught and gives false. True only for the listed values.
        /// </summary>
        static public bool IsValidValue(object x)
        {
            if (x == null) { return false; }

            bool b = false;
            try
            {
                // A boxed int unboxes here, which is why values read back from serialization pass.
                FileTypeConstants e = (FileTypeConstants)x;

                for (int i = 0; i < selects.Length; i++)
                {
                    if ((FileTypeConstants)selects[i].Value == e)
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
        /// For example, JPG returns 4 and an unlisted value returns -1. The cast has no try/catch,
        /// so a value that cannot be unboxed throws.
        /// </summary>
        override public int SelectIndex()
        {
            FileTypeConstants e = (FileTypeConstants)objProperty.getValue();

            for (int i = 0; i < selects.Length; i++)
            {
                if ((FileTypeConstants)selects[i].Value == e)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Hands out the shared static array itself, not a copy.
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
        /// Same lookup as the static ToString, applied to the property's current value.
        /// </summary>
        public override string ToDispString()
        {
            return ToString(objProperty.getCoreValue());
        }
    }
}
