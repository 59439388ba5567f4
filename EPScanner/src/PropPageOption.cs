/*
 * Keeps a PageOptionConstants setting, starting at APPEND_TO_PAGES. The value is checked against
 * PropPageOptionDesc's table on construction, assignment and deserialization, and the display text
 * comes from the same descriptor.
 */
using System;
using ScanLibCtl;

namespace EPScanner
{
	/// <summary>
	/// Summary description for PropPageOption.
	/// </summary>
	[Serializable()]
	public class PropPageOption:CyvoLix.clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		public PropPageOption():base()
		{
			oValue = PageOptionConstants.APPEND_TO_PAGES;
		}

		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		
		/// <summary>
		/// Any input the descriptor rejects, including null, maps to APPEND_TO_PAGES, so each value
		/// this class stores is a listed option.
		/// </summary>
		public static PageOptionConstants ToPageOption(object p)
		{
			if (PropPageOptionDesc.IsValidValue(p))
			{
				return (PageOptionConstants)p;
			}
			return PageOptionConstants.APPEND_TO_PAGES;
		}

		public PropPageOption(object p):base()
		{
			oValue = ToPageOption(p);
		}

		#region Serialization
		/// <summary>
		/// Normalizes the value before writing it as an int under "d", the same key the
		/// deserializing constructor reads.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int d = (int)ToPageOption(oValue);
			info.AddValue("d", d);
		}

		protected PropPageOption (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			:base()
		{
			int d =info.GetInt32("d");
			oValue = ToPageOption(d);
		}
		#endregion

		/// <summary>
		/// Returns whether the value was taken; a rejected value leaves the current option in
		/// place.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if (PropPageOptionDesc.IsValidValue(oVal))
			{
				oValue = ToPageOption(oVal);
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
			return PropPageOptionDesc.ToString(oValue);
		}
	}
}
