using System;
using ImgeditLibCtl;

namespace TalveNex
{
	/// <summary>
	/// Editable property description class of ScaleAlg property if ActiveX control.
	/// </summary>
	public class PropScaleAlgDesc : CyvoLix.clsPropertyDesc, ICloneable
	{
		private static	CyvoLix.stPropertySelection[]	selects;

		static PropScaleAlgDesc()
		{
			// Only these five constants are accepted; any other DisplayScaleConstants value fails
			// IsValidValue. Entry order is the index SelectIndex returns.
			selects = new CyvoLix.stPropertySelection[5];
			selects[0].sName	= "Normal";
			selects[0].Value	= DisplayScaleConstants.imgScaleNormal;
			selects[1].sName	= "Gray4";
			selects[1].Value	= DisplayScaleConstants.imgScaleGray4;
			selects[2].sName	= "Gray8";
			selects[2].Value	= DisplayScaleConstants.imgScaleGray8;
			selects[3].sName	= "Optimize";
			selects[3].Value	= DisplayScaleConstants.imgScaleOptimize;
			selects[4].sName	= "Stamp";
			selects[4].Value	= DisplayScaleConstants.imgScaleStamp;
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
				// Null or a boxed value of another type throws here, and the caught message
				// becomes the display text.
				DisplayScaleConstants	s = (DisplayScaleConstants)v;

				// An unlisted constant leaves ret empty, so it shows as a blank string.
				for(int i=0 ; i<selects.Length ; i++)
				{
					if(s == (DisplayScaleConstants)selects[i].Value)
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
			return Clone2();
		}

		#endregion

		protected override void clsInit()
		{
			objProperty = new PropScaleAlg();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public PropScaleAlgDesc()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="idx">Property no.</param>
		/// <param name="common">'true' when this has been defined in 'sample'.</param>
		/// <param name="sample">A PropScaleAlg instance if 'common' is true.</param>
		public PropScaleAlgDesc(int idx, bool common, /*Core*/ Object sample)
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
				// Only a boxed DisplayScaleConstants passes; a boxed int fails the unboxing and
				// the empty catch reports it invalid.
				DisplayScaleConstants	t = (DisplayScaleConstants)x;

				for(int i=0 ; i<selects.Length ; i++)
				{
					if((DisplayScaleConstants)selects[i].Value == t)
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
			// This cast is not guarded, so a property value of another type throws instead of
			// returning -1.
			DisplayScaleConstants	v = (DisplayScaleConstants)objProperty.getValue();

			for(int i=0 ; i<selects.Length ; i++)
			{
				if((DisplayScaleConstants)selects[i].Value == v)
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
			// Returns the shared static array itself, so a caller that edits it changes every
			// instance.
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
			return ToString(objProperty.getCoreValue());
		}
	}
}
