/*
 * Maps a list of page animations to AnimateWindow flag values. The stored value is one animation's
 * flags plus a mode bit: AW_HIDE or AW_ACTIVATE. ForHide swaps that bit in the stored value. The
 * selection list adds the current mode bit to each entry, and SelectIndex strips both mode bits
 * before matching, so the same entry is found whether the page is shown or hidden.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// The AnimateWindow flags of a page animation, chosen from a list. ForHide adds AW_HIDE to
	/// every choice, else AW_ACTIVATE.
	/// </summary>
	public class PropPageAnimationDesc : clsPropertyDesc
	{
		/// <summary>
		/// names and flags are parallel arrays, matched by index.
		/// </summary>
		static string[] names = new string[] { "Fade", "Expand from center", "Roll left to right", "Roll right to left", "Roll top to bottom", "Roll bottom to top", "Slide left to right", "Slide right to left", "Slide top to bottom", "Slide bottom to top" };
		static uint[] flags = new uint[] { NativeWIN32.AW_BLEND, NativeWIN32.AW_CENTER, NativeWIN32.AW_HOR_POSITIVE, NativeWIN32.AW_HOR_NEGATIVE, NativeWIN32.AW_VER_POSITIVE, NativeWIN32.AW_VER_NEGATIVE,
			NativeWIN32.AW_SLIDE | NativeWIN32.AW_HOR_POSITIVE, NativeWIN32.AW_SLIDE | NativeWIN32.AW_HOR_NEGATIVE, NativeWIN32.AW_SLIDE | NativeWIN32.AW_VER_POSITIVE, NativeWIN32.AW_SLIDE | NativeWIN32.AW_VER_NEGATIVE };
		private bool bForHide = false;

		public PropPageAnimationDesc() { clsInit(); }
		public PropPageAnimationDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsProperty(NativeWIN32.AW_BLEND | NativeWIN32.AW_ACTIVATE);
		}
		uint modeFlag
		{
			get { return bForHide ? NativeWIN32.AW_HIDE : NativeWIN32.AW_ACTIVATE; }
		}
		/// <summary>
		/// True: the animation hides the page.
		/// </summary>
		public bool ForHide
		{
			get { return bForHide; }
			set
			{
				bForHide = value;
				// Both mode bits are cleared, the animation bits are kept and the current mode bit
				// is added. For example, AW_BLEND|AW_ACTIVATE becomes AW_BLEND|AW_HIDE.
				uint f = clsProperty.ToU32(objProperty.getCoreValue()) & ~(NativeWIN32.AW_HIDE | NativeWIN32.AW_ACTIVATE);
				objProperty.setTypeAndValue(f | modeFlag);
			}
		}
		public override stPropertySelection[] GetSelectionList()
		{
			stPropertySelection[] ss = new stPropertySelection[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				ss[i] = new stPropertySelection();
				ss[i].DisplayText = names[i];
				// The value is the decimal text of the combined flags.
				ss[i].Value = (flags[i] | modeFlag).ToString();
			}
			return ss;
		}
		public override int SelectIndex()
		{
			// Returns -1 when the remaining bits match no entry; ToDispString then shows the raw
			// value instead of a name.
			uint f = clsProperty.ToU32(objProperty.getCoreValue()) & ~(NativeWIN32.AW_HIDE | NativeWIN32.AW_ACTIVATE);
			return Array.IndexOf(flags, f);
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override string ToDispString()
		{
			int i = SelectIndex();
			return i >= 0 ? names[i] : clsProperty.ToString(objProperty.getCoreValue());
		}
	}
}
