/*
 * Wraps a file-type choice as a FileTypeConstants value, starting at FILE_JPEG. Each incoming
 * value is passed through PropFileTypeDesc's table, so only listed types are kept, and the display
 * text comes from the same descriptor.
 */
using System;
using ScanLibCtl;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropFileType.
	/// </summary>
	[Serializable()]
	public class PropFileType:CyvoLix.clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public PropFileType():base()
		{
			oValue = FileTypeConstants.FILE_JPEG;
		}

		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		
		/// <summary>
		/// Returns p unchanged when it is listed; null, wrong types and unlisted values all become
		/// FILE_JPEG.
		/// </summary>
		public static FileTypeConstants ToFileType(object p)
		{
			if (PropFileTypeDesc.IsValidValue(p))
			{
				return (FileTypeConstants)p;
			}
			return FileTypeConstants.FILE_JPEG;
		}

		public PropFileType(object p):base()
		{
			oValue = ToFileType(p);
		}

		#region Serialization
		/// <summary>
		/// Saved as an int under "d" after normalizing, so the stream never holds an unlisted type.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int d = (int)ToFileType(oValue);
			info.AddValue("d", d);
		}

		protected PropFileType (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			:base()
		{
			int d =info.GetInt32("d");
			// Reading reuses ToFileType, so bad or stale data restores FILE_JPEG rather than
			// throwing.
			oValue = ToFileType(d);
		}
		#endregion

		/// <summary>
		/// Returns false and keeps the old value when the new one is not listed.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if (PropFileTypeDesc.IsValidValue(oVal))
			{
				oValue = ToFileType(oVal);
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
			return PropFileTypeDesc.ToString(oValue);
		}
	}
}
