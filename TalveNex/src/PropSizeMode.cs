using System;
using System.Runtime.Serialization;

namespace TalveNex
{
	/// <summary>
	/// Property class of  SizeMode property of ActiveX control.
	/// </summary>
	[Serializable]
	public class PropSizeMode : CyvoLix.clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Anything IsValidValue rejects, including null or a boxed int, becomes Normal.
		/// </summary>
		public static enumSizeMode ToSizeMode(/*Core*/ Object p)
		{
			if(PropSizeModeDesc.IsValidValue(p))
				return (enumSizeMode)p;
			else
				return enumSizeMode.Normal;
		}

		public PropSizeMode()
		{
			oValue = enumSizeMode.Normal;
		}

		public PropSizeMode(/*Core*/ Object p)
		{
			oValue = ToSizeMode(p);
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
			// Normalised before saving, so only a listed value is written under "d".
			int	v = (int)ToSizeMode(oValue);

			info.AddValue("d", v);
		}

		protected PropSizeMode(
					SerializationInfo info,
					StreamingContext context)
		{
			// Saved as an int, but ToSizeMode only accepts a boxed enumSizeMode, so a loaded int
			// goes through the fallback and reads back as Normal.
			int	v = info.GetInt32("d");

			oValue = ToSizeMode(v);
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
			// Checked first so that an invalid value leaves oValue unchanged.
			if(PropSizeModeDesc.IsValidValue(oVal))
			{
				oValue = ToSizeMode(oVal);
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
			return PropSizeModeDesc.ToString(oValue);
		}
	}
}
