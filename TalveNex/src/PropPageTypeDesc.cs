/*
 * Supplies the list of seven page types for the page type property. It pairs each
 * PageTypeConstants value with a label and is built once in the static constructor. The same array
 * drives label lookup, validation, the index of the current value and the offered choices. A
 * PropPageType is created as the backing property. In-place editing is turned off.
 */
using System;
using System.Windows.Forms;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	public class PropPageTypeDesc : clsPropertyDesc, ICloneable
	{
        #region Selections
        /// <summary>
        /// Entry order sets SelectIndex results. RGB24 at index 0 is also the PropPageType default.
        /// </summary>
        static private stPropertySelection[] selects = new stPropertySelection[7];



        /// <summary>
        /// Runs before first use of the class, so the list is filled before any lookup.
        /// </summary>
        static PropPageTypeDesc()
        {
            selects[0].sName = "RGB24";
            selects[0].Value = PageTypeConstants.RGB24;

            selects[1].sName = "BGR24";
            selects[1].Value = PageTypeConstants.BGR24;

            selects[2].sName = "BlackWhite";
            selects[2].Value = PageTypeConstants.BlackWhite;

            selects[3].sName = "Gray4";
            selects[3].Value = PageTypeConstants.Gray4;

            selects[4].sName = "Gray8";
            selects[4].Value = PageTypeConstants.Gray8;

            selects[5].sName = "Pal4";
            selects[5].Value = PageTypeConstants.Pal4;

            selects[6].sName = "Pal8";
            selects[6].Value = PageTypeConstants.Pal8;


        }


        /// <summary>
        /// Returns the first matching label. For example, Pal4 gives "Pal4". A valid enum with no
        /// entry gives an empty string. A value that cannot be unboxed gives the exception message
        /// as text.
        /// </summary>
        static public string ToString(object v)
        {
            string s = "";

            try
            {
                PageTypeConstants e = (PageTypeConstants)v;

                for (int i = 0; i < selects.Length; i++)
                {
                    if (e == (PageTypeConstants)selects[i].Value)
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
            objProperty = new PropPageType();
        }
        #endregion


		public PropPageTypeDesc() {}
        public PropPageTypeDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        #region IsValidValue
        /// <summary>
        /// Null returns false before the cast. Unboxing failures are caught and give false. True
        /// only for the seven listed values.
        /// </summary>
        static public bool IsValidValue(object x)
        {
            if (x == null) { return false; }

            bool b = false;
            try
            {
                // A boxed int unboxes here, which lets values restored from serialization pass.
                PageTypeConstants e = (PageTypeConstants)x;

                for (int i = 0; i < selects.Length; i++)
                {
                    if ((PageTypeConstants)selects[i].Value == e)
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
        /// For example, BlackWhite returns 2 and an unlisted value returns -1. The cast has no
        /// try/catch, so a value that cannot be unboxed throws.
        /// </summary>
        override public int SelectIndex()
        {
            PageTypeConstants e = (PageTypeConstants)objProperty.getValue();

            for (int i = 0; i < selects.Length; i++)
            {
                if ((PageTypeConstants)selects[i].Value == e)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Returns the shared static array itself.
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
        /// Same lookup as the static ToString, on the current core value.
        /// </summary>
        public override string ToDispString()
        {
            return ToString(objProperty.getCoreValue());
        }
    }
}
