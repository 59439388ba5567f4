using System;

namespace TalveNex
{
	/// <summary>
	/// Editable property description class of ReadyState property if ActiveX control.
	/// </summary>
	public class PropReadyStateDesc : CyvoLix.clsPropertyDesc, ICloneable
	{
		private static	CyvoLix.stPropertySelection[]	selects;

		static PropReadyStateDesc()
		{
			// The enum values are 0, 2 and 4 while the indexes here are 0, 1 and 2, so an index
			// must never be used as the enum value.
			selects = new CyvoLix.stPropertySelection[3];
			selects[0].sName	= "Initializing";
			selects[0].Value	= enumReadyState.Initializing;
			selects[1].sName	= "Downloading";
			selects[1].Value	= enumReadyState.Downloading;
			selects[2].sName	= "Ready";
			selects[2].Value	= enumReadyState.Ready;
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
				enumReadyState	r = (enumReadyState)v;

				// A numerically in-range value such as 1 matches no entry and shows as a blank
				// string.
				for(int i=0 ; i<selects.Length ; i++)
				{
					if(r == (enumReadyState)selects[i].Value)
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
			objProperty = new PropReadyState();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public PropReadyStateDesc()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="idx">Property no.</param>
		/// <param name="common">'true' when this has been defined in 'sample'.</param>
		/// <param name="sample">A PropReadyState instance if 'common' is true.</param>
		public PropReadyStateDesc(int idx, bool common, /*Core*/ Object sample)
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
				// A boxed int fails this unboxing and is reported invalid by the empty catch, even
				// when its number matches an entry.
				enumReadyState	t = (enumReadyState)x;

				for(int i=0 ; i<selects.Length ; i++)
				{
					if((enumReadyState)selects[i].Value == t)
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
			enumReadyState	v = (enumReadyState)objProperty.getValue();

			for(int i=0 ; i<selects.Length ; i++)
			{
				if((enumReadyState)selects[i].Value == v)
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
