using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace CyvoLix
{
	/// <summary>
	/// A field of a table or query, or a query parameter: a name, a database type and a value.
	/// </summary>
	[Serializable]
	public class EPField : ICloneable
	{
		public string Name = "";
		public OleDbType OleDbType = OleDbType.VarWChar;
		public int DataSize = 0;
		public object Value = null;

		public EPField()
		{
		}
		public EPField(string name, OleDbType type)
		{
			Name = name;
			OleDbType = type;
		}

		/// <summary>
		/// The OleDb type that holds values of a .NET type.
		/// </summary>
		public static OleDbType ToOleDbType(Type t)
		{
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.Boolean: return OleDbType.Boolean;
				case TypeCode.Byte: return OleDbType.UnsignedTinyInt;
				case TypeCode.SByte: return OleDbType.TinyInt;
				case TypeCode.Int16: return OleDbType.SmallInt;
				case TypeCode.UInt16: return OleDbType.UnsignedSmallInt;
				case TypeCode.Int32: return OleDbType.Integer;
				case TypeCode.UInt32: return OleDbType.UnsignedInt;
				case TypeCode.Int64: return OleDbType.BigInt;
				case TypeCode.UInt64: return OleDbType.UnsignedBigInt;
				case TypeCode.Single: return OleDbType.Single;
				case TypeCode.Double: return OleDbType.Double;
				case TypeCode.Decimal: return OleDbType.Decimal;
				case TypeCode.DateTime: return OleDbType.DBTimeStamp;
			}
			if (t == typeof(byte[]))
				return OleDbType.LongVarBinary;
			if (t == typeof(Guid))
				return OleDbType.Guid;
			return OleDbType.VarWChar;
		}

		public object Clone()
		{
			EPField f = (EPField)MemberwiseClone();
			ICloneable c = Value as ICloneable;
			if (c != null && !(Value is string))
				f.Value = c.Clone();
			return f;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// An ordered list of fields, found by index or by name (case-insensitive).
	/// </summary>
	[Serializable]
	public class FieldList : ICloneable
	{
		ArrayList list = new ArrayList();

		public FieldList()
		{
		}
		/// <summary>
		/// The columns of a table: name, type and size of each.
		/// </summary>
		public FieldList(DataTable tbl)
		{
			foreach (DataColumn c in tbl.Columns)
			{
				EPField f = new EPField(c.ColumnName, EPField.ToOleDbType(c.DataType));
				f.DataSize = c.MaxLength;
				list.Add(f);
			}
		}

		public int Count
		{
			get { return list.Count; }
		}
		public EPField this[int index]
		{
			get { return (EPField)list[index]; }
		}
		/// <summary>
		/// The field of that name, or null.
		/// </summary>
		public EPField this[string name]
		{
			get
			{
				int i = IndexOf(name);
				return i < 0 ? null : (EPField)list[i];
			}
		}
		public int IndexOf(string name)
		{
			for (int i = 0; i < list.Count; i++)
				if (string.Compare(((EPField)list[i]).Name, name, true) == 0)
					return i;
			return -1;
		}
		public void Add(EPField f)
		{
			list.Add(f);
		}
		public void RemoveAt(int index)
		{
			list.RemoveAt(index);
		}
		public void Clear()
		{
			list.Clear();
		}

		public object Clone()
		{
			FieldList l = new FieldList();
			foreach (EPField f in list)
				l.Add((EPField)f.Clone());
			return l;
		}

		public override string ToString()
		{
			string[] names = new string[list.Count];
			for (int i = 0; i < names.Length; i++)
				names[i] = ((EPField)list[i]).Name;
			return string.Join(",", names);
		}
	}
}
