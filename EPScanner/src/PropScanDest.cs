/*
 * Stores a scan destination as a ScanToConstants value, starting at DISPLAY_AND_FILE. It keeps
 * only values that PropScanDestDesc lists, whether they are set directly, passed to the
 * constructor or read back from a stream.
 */
using System;
using ScanLibCtl;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropScanDest.
	/// </summary>
	[Serializable()]
	public class PropScanDest:CyvoLix.clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public PropScanDest():base()
		{
			oValue = ScanToConstants.DISPLAY_AND_FILE;
		}

		object ICloneable.Clone()
		{
			return this.Clone2();
		}

		/// <summary>
		/// Example: FAX_ONLY comes back as is, while null or an unlisted value becomes
		/// DISPLAY_AND_FILE.
		/// </summary>
		public static ScanToConstants ToScanDest(object p)
		{
			if (PropScanDestDesc.IsValidValue(p))
			{
				return (ScanToConstants)p;
			}
			return ScanToConstants.DISPLAY_AND_FILE;
		}

		public PropScanDest(object p):base()
		{
			oValue = ToScanDest(p);
		}

		#region Serialization
		/// <summary>
		/// The int stored under "d" is what the protected constructor reads back; it is normalized
		/// before writing.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int d = (int)ToScanDest(oValue);
			info.AddValue("d", d);
		}

		protected PropScanDest (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			:base()
		{
			int d =info.GetInt32("d");
			oValue = ToScanDest(d);
		}
		#endregion

		/// <summary>
		/// Unlike ToScanDest, this does not substitute a default: invalid input is refused and
		/// false is returned.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if (PropScanDestDesc.IsValidValue(oVal))
			{
				oValue = ToScanDest(oVal);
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
			return PropScanDestDesc.ToString(oValue);
		}
	}
}
