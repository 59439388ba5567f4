using System;

namespace TalveNex
{
	/// <summary>
	/// Editable property description class of ImagePalette property if ActiveX control.
	/// </summary>
	public class PropPaletteDesc : CyvoLix.clsPropertyDesc, ICloneable
	{
		/// <summary>
		/// Shared by every instance and handed out as-is by GetSelectionList, so callers see the
		/// same array; editing an entry changes validation and display for all instances.
		/// </summary>
		private static	CyvoLix.stPropertySelection[]	selects;

		/// <summary>
		/// Entry order is the index SelectIndex returns, so reordering changes which row the list
		/// shows as selected.
		/// </summary>
		static PropPaletteDesc()
		{
			selects = new CyvoLix.stPropertySelection[5];
			selects[0].sName	= "RGB24";
			selects[0].Value	= ImgeditLibCtl.ImagePaletteConstants.imgPalRGB24;
			selects[1].sName	= "BlackWhite";
			selects[1].Value	= ImgeditLibCtl.ImagePaletteConstants.imgPalMonochrome;
			selects[2].sName	= "Common";
			selects[2].Value	= ImgeditLibCtl.ImagePaletteConstants.imgPalCommon;
			selects[3].sName	= "Custom";
			selects[3].Value	= ImgeditLibCtl.ImagePaletteConstants.imgPalCustom;
			selects[4].sName	= "Gray8";
			selects[4].Value	= ImgeditLibCtl.ImagePaletteConstants.imgPalGray256;
		}

		/// <summary>
		/// Returns a string which contains value symbol(not value) of the specified valu.
		/// </summary>
		/// <param name="v">[In] Value of the target property.</param>
		/// <returns>Value symbol of specified value.</returns>
		public static string ToString(/*Core*/ Object v)
		{
			string	ret = "";

			try
			{
				// Unboxing to the enum throws when v is null or a boxed value of another type; the
				// catch then returns the exception message as the display text.
				ImgeditLibCtl.ImagePaletteConstants	s = (ImgeditLibCtl.ImagePaletteConstants)v;

				// A value that is not in the table leaves ret empty, so an unknown palette shows
				// as a blank string.
				for(int i=0 ; i<selects.Length ; i++)
				{
					if(s == (ImgeditLibCtl.ImagePaletteConstants)selects[i].Value)
					{
						ret = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception e)
			{
				ret = e.Message;
			}

			return ret;
		}

		#region Explicit Interface Implementation for ICloneable

		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		#endregion

		protected override void clsInit()
		{
			objProperty = new PropPalette();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public PropPaletteDesc()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="idx">Property no.</param>
		/// <param name="common">'true' when this has been defined in 'sample'.</param>
		/// <param name="sample">A PropPalette instance if 'common' is true.</param>
		public PropPaletteDesc(int idx, bool common, /*Core*/ Object sample)
			: base(idx, common, sample)
		{
		}

		/// <summary>
		/// Checks whether a valie 'x' is valid as value of this property or not.
		/// </summary>
		/// <param name="x">value to be checked.</param>
		/// <returns>'true' when valid.</returns>
		public static bool IsValidValue(Object x)
		{
			// Null is rejected before the cast, because unboxing null would throw.
			if(x == null)
				return false;

			bool	ret = false;

			try
			{
				// A boxed value of a different type, such as an int, fails this unboxing and lands
				// in the empty catch, so it counts as invalid.
				ImgeditLibCtl.ImagePaletteConstants	t = (ImgeditLibCtl.ImagePaletteConstants)x;

				for(int i=0 ; i<selects.Length ; i++)
				{
					if((ImgeditLibCtl.ImagePaletteConstants)selects[i].Value == t)
					{
						ret = true;
						break;
					}
				}
			}
			catch
			{}

			return ret;
		}

		/// <summary>
		/// Returns index of selects where the value is current value.
		/// </summary>
		/// <returns>Index of selects(selection set), or '-1'.</returns>
		public override int SelectIndex()
		{
			// Unlike ToString, this cast is not guarded, so a property value of another type
			// throws here instead of giving -1.
			ImgeditLibCtl.ImagePaletteConstants	v
				= (ImgeditLibCtl.ImagePaletteConstants)objProperty.getValue();

			for(int i=0 ; i<selects.Length ; i++)
			{
				if((ImgeditLibCtl.ImagePaletteConstants)selects[i].Value == v)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns a string array of current property's selection(s). 
		/// </summary>
		/// <returns>String array of selections.</returns>
		public override CyvoLix.stPropertySelection[] GetSelectionList()
		{
			return selects;
		}

		/// <summary>
		/// Returns true when on cell editing, false when not.
		/// </summary>
		/// <remarks>
		/// Only PropertyString property should return 'true' value by
		/// this function.
		/// </remarks>
		public override bool allowInPlaceEditing()
		{
			return false;
		}

		/// <summary>
		/// Return current property as a string.
		/// </summary>
		/// <returns>A string.</returns>
		public override string ToDispString()
		{
			// Shows the core value through the same table, so the displayed name matches the names
			// in the selection list.
			return ToString(objProperty.getCoreValue());
		}
	}
}
