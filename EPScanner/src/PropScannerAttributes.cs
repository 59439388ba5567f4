/*
 * Carries a whole ScannerAttributes object as one property value, starting with a default
 * instance. Values are not copied: setProperty and ToScannerAttributes keep the caller's
 * reference, so later edits to that object show through. The text comes from
 * ScannerAttributes.ToString.
 */
using System;
using System.Windows.Forms;
using CyvoLix;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropScannerAttributes.
	/// </summary>
	[Serializable()]
	public class PropScannerAttributes: clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public PropScannerAttributes():base()
		{
			oValue = new ScannerAttributes();
		}

		/// <summary>
		/// Returns p itself when it is a ScannerAttributes; null or any other type gives a new
		/// default instance.
		/// </summary>
		public static ScannerAttributes ToScannerAttributes(object p)
		{
			if (p == null) return new ScannerAttributes();
			if (p is ScannerAttributes) return (ScannerAttributes)p;
			return new ScannerAttributes();
		}

		public PropScannerAttributes(object p):base()
		{
			oValue = ToScannerAttributes(p);
		}

		public override bool setProperty(object oVal)
		{
			if (PropScannerAttributesDesc.IsValidValue(oVal))
			{
				oValue = oVal;
				return true;
			}
			return false;
		}

		#region Serialization
		/// <summary>
		/// Writes the base data first, then the object under "c". The protected constructor reads
		/// them back in the same way, so both sides must change together.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			ScannerAttributes d = ToScannerAttributes(oValue);
			info.AddValue("c", d, typeof(ScannerAttributes));
		}

		protected PropScannerAttributes (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			:base(info, context)
		{
			oValue =info.GetValue("c", typeof(ScannerAttributes));
		}
		#endregion

		public object Clone()
		{
			return this.Clone2();
		}

		/// <summary>
		/// ScannerAttributes does not override ToString, so this yields its type name,
		/// "EPScanner.ScannerAttributes".
		/// </summary>
		public override string ToString()
		{
			ScannerAttributes d=ToScannerAttributes(oValue);
			return d.ToString();
		}

		public override string ToDispString()
		{
			return this.ToString();
		}
	}
}
