/*
 * Holds a compression setting as a CompressionTypeConstants value, starting at JPEG. Each value
 * entering through the constructors, setProperty or deserialization is checked against the table
 * kept by PropCompTypeDesc. The display text also comes from that descriptor's ToString.
 */
using System;
using ScanLibCtl;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropCompType.
	/// </summary>
	[Serializable()]
	public class PropCompType:CyvoLix.clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public PropCompType():base()
		{
			oValue = CompressionTypeConstants.FILE_COMPRESSION_JPEG;
		}

		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		/// <summary>
		/// Returns p unchanged when the descriptor lists it; null, a value of another type or an
		/// unlisted value all fall back to JPEG.
		/// </summary>
		public static CompressionTypeConstants ToCompType(object p)
		{
			if (PropCompTypeDesc.IsValidValue(p))
			{
				return (CompressionTypeConstants)p;
			}
			return CompressionTypeConstants.FILE_COMPRESSION_JPEG;
		}

		public PropCompType(object p):base()
		{
			oValue = ToCompType(p);
		}

		#region Serialization
		/// <summary>
		/// Writes the value as a plain int under "d". Passing oValue through ToCompType first means
		/// an unlisted stored value is written as JPEG.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int d = (int)ToCompType(oValue);
			info.AddValue("d", d);
		}

		protected PropCompType (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			:base()
		{
			int d =info.GetInt32("d");
			// The int read back goes through the same check, so a value that cannot be unboxed to
			// the enum, or that is no longer listed, comes back as JPEG instead of failing.
			oValue = ToCompType(d);
		}
		#endregion

		/// <summary>
		/// Unlike the object constructor, this does not substitute JPEG: an invalid value is
		/// refused, false is returned and the old value stays.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if (PropCompTypeDesc.IsValidValue(oVal))
			{
				oValue = ToCompType(oVal);
				return true;
			}
			return false;
		}

		public override object getCoreValue()
		{
			return oValue;
		}

		public override string ToString()
		{
			return this.ToDispString();
		}

		public override string ToDispString()
		{
			return PropCompTypeDesc.ToString(oValue);
		}
	}
}
