using System;

namespace CyvoLix
{
	/// <summary>
	/// The binary (BLOB) field of the current row, passed with a row change; null for non-BLOB
	/// fields.
	/// </summary>
	public class BLOBRow
	{
		public string FieldName = "";
		public byte[] Data = null;

		public BLOBRow(string fieldName, byte[] data)
		{
			FieldName = fieldName;
			Data = data;
		}
	}
}
