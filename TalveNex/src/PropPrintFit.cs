using System;
using System.Runtime.Serialization;

namespace TalveNex
{
	/// <summary>
	/// Property class of  PrintFit property of ActiveX control.
	/// </summary>
	[Serializable]
	public class PropPrintFit : CyvoLix.clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Any value not accepted by PropPrintFitDesc.IsValidValue, including null or a boxed int,
		/// falls back to PixelToPixel instead of throwing.
		/// </summary>
		public static enumPrintFit ToPrintFit(/*Core*/ Object p)
		{
			if(PropPrintFitDesc.IsValidValue(p))
				return (enumPrintFit)p;
			else
				return enumPrintFit.PixelToPixel;
		}

		public PropPrintFit()
		{
			oValue = enumPrintFit.PixelToPixel;
		}

		public PropPrintFit(/*Core*/ Object p)
		{
			oValue = ToPrintFit(p);
		}

		#region Explicit Interface Implementation for ICloneable

		object ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion

		#region Explicit Interface Implementation for ISerializable

		public override void GetObjectData(
					SerializationInfo info,
					StreamingContext context)
		{
			// Normalised before saving, so only a listed value is ever written under the key "d".
			int	v = (int)ToPrintFit(oValue);

			info.AddValue("d", v);
		}

		protected PropPrintFit(
					SerializationInfo info,
					StreamingContext context)
		{
			// Saved as an int, but ToPrintFit only accepts a boxed enumPrintFit, so a loaded int
			// goes through the fallback and reads back as PixelToPixel.
			int	v = info.GetInt32("d");

			oValue = ToPrintFit(v);
		}

		#endregion

		/// <summary>
		/// Sets specified value into this property. 
		/// </summary>
		/// <remarks>
		/// When the specified value is invalid as this property's value,
		/// do not change the value of this instance, and returns 'false'.
		/// </remarks>
		/// <param name="oVal">Candidate of this property's value.</param>
		/// <returns>'true' when succeeded, 'false' when failed.</returns>
		public override bool setProperty(/*Core*/ Object oVal)
		{
			// Checked first so that an invalid value leaves oValue unchanged, as the remarks
			// promise.
			if(PropPrintFitDesc.IsValidValue(oVal))
			{
				oValue = ToPrintFit(oVal);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Retunrs its value depend on core's value type.
		/// </summary>
		/// <returns>Value of this same property in Core.</returns>
		public override /*Core*/ Object getCoreValue()
		{
			return oValue;
		}

		/// <summary>
		/// Returns current property as a string.
		/// </summary>
		/// <returns>A string.</returns>
		public override string ToString()
		{
			return ToDispString();
		}

		/// <summary>
		/// Return current property as a string.
		/// </summary>
		/// <returns>A string.</returns>
		public override string ToDispString()
		{
			return PropPrintFitDesc.ToString(oValue);
		}
	}
}
