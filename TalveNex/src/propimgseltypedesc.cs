/*
 * Supplies the three selection styles for the image selection property: None, Simple and Frame.
 * The list is built once in the static constructor. The array is used for label lookup, validation
 * through IsValidValue, the index of the current value and the choices list. A PropImgSelType is
 * created as the backing property. In-place editing is turned off.
 */
using System;
using System.Windows.Forms;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	public class PropImgSelTypeDesc : clsPropertyDesc, ICloneable
	{

        #region Selections
        /// <summary>
        /// Entry order sets SelectIndex results. The PropImgSelType default, Simple, is at index 1,
        /// not 0.
        /// </summary>
        static private stPropertySelection[] selects = new stPropertySelection[3];

        /// <summary>
        /// Runs before first use of the class, so static lookups always see all three entries.
        /// </summary>
        static PropImgSelTypeDesc()
        {
            selects[0].sName = "None";
            selects[0].Value = enumImgSelType.None;

            selects[1].sName = "Simple";
            selects[1].Value = enumImgSelType.Simple;

            selects[2].sName = "Frame";
            selects[2].Value = enumImgSelType.Frame;

        }


        /// <summary>
        /// Returns the first matching label. For example, None gives "None". A valid enum with no
        /// entry gives an empty string. A value that cannot be unboxed gives the exception message
        /// as text.
        /// </summary>
        static public string ToString(object v)
        {
            string s = "";

            try
            {
                enumImgSelType e = (enumImgSelType)v;

                for (int i = 0; i < selects.Length; i++)
                {
                    if (e == (enumImgSelType)selects[i].Value)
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
            objProperty = new PropImgSelType();
        }
        #endregion


		public PropImgSelTypeDesc() {}
        public PropImgSelTypeDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        #region IsValidValue
        /// <summary>
        /// Null returns false before the cast. A failed unboxing is caught and gives false. True
        /// only for None, Simple or Frame.
        /// </summary>
        static public bool IsValidValue(object x)
        {
            if (x == null) { return false; }

            bool b = false;
            try
            {
                // A boxed int unboxes to the enum, so values restored from serialization pass
                // here.
                enumImgSelType e = (enumImgSelType)x;

                for (int i = 0; i < selects.Length; i++)
                {
                    if ((enumImgSelType)selects[i].Value == e)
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
        /// Returns 0 for None, 1 for Simple and 2 for Frame, and -1 for anything else. The cast has
        /// no try/catch, so a value that cannot be unboxed throws.
        /// </summary>
        override public int SelectIndex()
        {
            enumImgSelType e = (enumImgSelType)objProperty.getValue();

            for (int i = 0; i < selects.Length; i++)
            {
                if ((enumImgSelType)selects[i].Value == e)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Returns the shared static array itself, not a copy.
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
        /// Same lookup as the static ToString, applied to the property's current core value.
        /// </summary>
        public override string ToDispString()
        {
            return ToString(objProperty.getCoreValue());
        }
    }
}
