using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable]
	public class PropertyID : ISerializable
	{
		public int PageID = 0;
		public int PerformerID = 0;
		public int PropID = 0;
		
		public PropertyID()
		{
		}

		/// <summary>
		/// Compares all three IDs; a null operand equals only null.
		/// </summary>
		public static bool operator==(PropertyID o,PropertyID b)
		{
			if ((object)o == null || (object)b == null)
				return (object)o == (object)b;
			return (o.PageID == b.PageID && o.PerformerID == b.PerformerID && o.PropID == b.PropID);
		}

		public static bool operator!=(PropertyID o,PropertyID b)
		{
			return !(o == b);
		}

		public override bool Equals(object obj)
		{
			if (obj is PropertyID)
				return this == (PropertyID) obj;
			return false;
		}

		/// <summary>
		/// Sums the same three fields that equality compares, so equal IDs always hash alike;
		/// (1,2,3) gives 6.
		/// </summary>
		public override int GetHashCode()
		{
			return (PageID + PerformerID + PropID);
		}

		#region ISerializable Members

		/// <summary>
		/// Add members to info which are to be Serialised.
		/// </summary>
		/// <param name="info">Serialise object buffer</param>
		/// <param name="context">streaming context</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The keys "p", "c" and "i" must match those read by the deserialising constructor.
			info.AddValue("p", PageID);
			info.AddValue("c", PerformerID);
			info.AddValue("i", PropID);
		}

		/// <summary>
		/// Create new instance deserialising values from SerializationInfo
		/// </summary>
		protected PropertyID(SerializationInfo info, StreamingContext context)
		{
			PageID = info.GetInt32("p");
			PerformerID = info.GetInt32("c");
			PropID = info.GetInt32("i");
		}

		#endregion
	}
}
