/*
 * Supplies the list of 26 mouse pointer choices for the pointer property. Each entry pairs a
 * MousePointerConstants value with a label that matches its member name. The list is built once in
 * the static constructor. The same array is used to look up labels, validate values, find the
 * index of the current value and supply the choices list. A PropMousePointer is created as the
 * backing property. In-place editing is turned off.
 */
using System;
using System.Windows.Forms;
using CyvoLix;
using ImgeditLibCtl;


namespace TalveNex
{
	public class PropMousePointerDesc : clsPropertyDesc, ICloneable
	{
        #region Selections
        /// <summary>
        /// The size 26 must match the number of entries filled in below. Any unfilled slot would
        /// hold a default struct whose Value is null, and the casts in the lookups would throw on
        /// it.
        /// </summary>
        static private stPropertySelection[] selects = new stPropertySelection[26];



        /// <summary>
        /// Runs before any static member is used, so ToString and IsValidValue always see the full
        /// list.
        /// </summary>
        static PropMousePointerDesc()
        {
            selects[0].sName = "Arrow";
            selects[0].Value = MousePointerConstants.Arrow;

            selects[1].sName = "ArrowHourglass";
            selects[1].Value = MousePointerConstants.ArrowHourglass;

            selects[2].sName = "ArrowQuestion";
            selects[2].Value = MousePointerConstants.ArrowQuestion;

            selects[3].sName = "Cross";
            selects[3].Value = MousePointerConstants.Cross;

            selects[4].sName = "Custom";
            // Custom and Default are ordinary entries here, so they pass validation like any other
            // pointer.
            selects[4].Value = MousePointerConstants.Custom;

            selects[5].sName = "Default";
            selects[5].Value = MousePointerConstants.Default;

            selects[6].sName = "FilledRect";
            selects[6].Value = MousePointerConstants.FilledRect;

            selects[7].sName = "FreehandLine";
            selects[7].Value = MousePointerConstants.FreehandLine;

            selects[8].sName = "Hand";
            selects[8].Value = MousePointerConstants.Hand;

            selects[9].sName = "HollowRect";
            selects[9].Value = MousePointerConstants.HollowRect;

            selects[10].sName = "HourGlass";
            selects[10].Value = MousePointerConstants.HourGlass;

            selects[11].sName = "IBeam";
            selects[11].Value = MousePointerConstants.IBeam;

            selects[12].sName = "Icon";
            selects[12].Value = MousePointerConstants.Icon;

            selects[13].sName = "NoDrop";
            selects[13].Value = MousePointerConstants.NoDrop;

            selects[14].sName = "RubberStamp";
            selects[14].Value = MousePointerConstants.RubberStamp;

            selects[15].sName = "Select";
            selects[15].Value = MousePointerConstants.Select;

            selects[16].sName = "Size";
            selects[16].Value = MousePointerConstants.Size;

            selects[17].sName = "SizeAll";
            selects[17].Value = MousePointerConstants.SizeAll;

            selects[18].sName = "SizeNESW";
            selects[18].Value = MousePointerConstants.SizeNESW;

            selects[19].sName = "SizeNS";
            selects[19].Value = MousePointerConstants.SizeNS;

            selects[20].sName = "SizeNWSE";
            selects[20].Value = MousePointerConstants.SizeNWSE;

            selects[21].sName = "SizeWE";
            selects[21].Value = MousePointerConstants.SizeWE;

            selects[22].sName = "Text";
            selects[22].Value = MousePointerConstants.Text;

            selects[23].sName = "TextAttachment";
            selects[23].Value = MousePointerConstants.TextAttachment;

            selects[24].sName = "TextFromFile";
            selects[24].Value = MousePointerConstants.TextFromFile;

            selects[25].sName = "UpArrow";
            // The last slot, index 25, fills the array.
            selects[25].Value = MousePointerConstants.UpArrow;



        }


        /// <summary>
        /// Returns the first matching label. For example, SizeWE gives "SizeWE". A valid enum with
        /// no entry gives an empty string. A value that cannot be unboxed to MousePointerConstants
        /// gives the exception message as the display text.
        /// </summary>
        static public string ToString(object v)
        {
            string s = "";

            try
            {
                MousePointerConstants e = (MousePointerConstants)v;

                // A linear scan over all 26 entries; at most 26 comparisons per call.
                for (int i = 0; i < selects.Length; i++)
                {
                    if (e == (MousePointerConstants)selects[i].Value)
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
            objProperty = new PropMousePointer();
        }
        #endregion


		public PropMousePointerDesc() {}
        public PropMousePointerDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }

        #region IsValidValue
        /// <summary>
        /// Null returns false before the cast. A failed unboxing, for example from a string, is
        /// caught and gives false. True only when the value equals one of the 26 listed constants.
        /// </summary>
        static public bool IsValidValue(object x)
        {
            if (x == null) { return false; }

            bool b = false;
            try
            {
                // A boxed int unboxes to the enum, so values restored from serialization pass.
                // Boxed values of other numeric types throw here and are caught.
                MousePointerConstants e = (MousePointerConstants)x;

                for (int i = 0; i < selects.Length; i++)
                {
                    if ((MousePointerConstants)selects[i].Value == e)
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
        /// For example, SizeNS returns 19 and Arrow returns 0. An unlisted value returns -1. The
        /// cast has no try/catch, so a value that cannot be unboxed throws.
        /// </summary>
        override public int SelectIndex()
        {
            MousePointerConstants e = (MousePointerConstants)objProperty.getValue();

            for (int i = 0; i < selects.Length; i++)
            {
                if ((MousePointerConstants)selects[i].Value == e)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Returns the shared static array, not a copy; changes to its elements reach every
        /// instance.
        /// </summary>
        override public stPropertySelection[] GetSelectionList()
        {
            return selects;
        }
        #endregion SelectIndex

        /// <summary>
        /// With in-place editing off, the value is chosen from GetSelectionList.
        /// </summary>
        public override bool allowInPlaceEditing()
        {
            return false;
        }
        /// <summary>
        /// Uses the same label lookup as the static ToString on the current core value.
        /// </summary>
        public override string ToDispString()
        {
            return ToString(objProperty.getCoreValue());
        }
    }
}
