using System;

namespace TalveNex
{
	/// <summary>
	/// Editable property description class of PrintFit property if ActiveX control.
	/// </summary>
	public class PropPrintFitDesc : CyvoLix.clsPropertyDesc, ICloneable
	{
		private static	CyvoLix.stPropertySelection[]	selects;

		static PropPrintFitDesc()
		{
			// Entry order is the index SelectIndex returns and differs from the numeric enum
			// order: FitToPage is 2 but sits at index 1.
			selects = new CyvoLix.stPropertySelection[4];
			selects[0].sName	= "PixelToPixel";
			selects[0].Value	= enumPrintFit.PixelToPixel;
			selects[1].sName	= "FitToPage";
			selects[1].Value	= enumPrintFit.FitToPage;
			selects[2].sName	= "InchToInch";
			selects[2].Value	= enumPrintFit.InchToInch;
			selects[3].sName	= "BestFit";
			selects[3].Value	= enumPrintFit.BestFit;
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
				// Null or a boxed value of another type throws here, and the caught message is
				// returned as the display text.
				enumPrintFit	p = (enumPrintFit)v;

				// A value missing from the table leaves ret empty, so it shows as a blank string.
				for(int i=0 ; i<selects.Length ; i++)
				{
					if(p == (enumPrintFit)selects[i].Value)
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
			objProperty = new PropPrintFit();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public PropPrintFitDesc()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="idx">Property no.</param>
		/// <param name="common">'true' when this has been defined in 'sample'.</param>
		/// <param name="sample">A PropPrintFit instance if 'common' is true.</param>
		public PropPrintFitDesc(int idx, bool common, /*Core*/ Object sample)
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
				// Only a boxed enumPrintFit passes; a boxed int such as 2 fails the unboxing and
				// is reported invalid by the empty catch.
				enumPrintFit	t = (enumPrintFit)x;

				for(int i=0 ; i<selects.Length ; i++)
				{
					if((enumPrintFit)selects[i].Value == t)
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
			enumPrintFit	v = (enumPrintFit)objProperty.getValue();

			for(int i=0 ; i<selects.Length ; i++)
			{
				if((enumPrintFit)selects[i].Value == v)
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
