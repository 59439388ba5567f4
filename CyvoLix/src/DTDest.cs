/*
 * Writes the rows of a DataTable into one database table. ReceiveData builds a single INSERT
 * statement from the field list, then runs it once per row inside one transaction. Each parameter
 * value is taken from the source column of the same name and converted by convert to suit the
 * field's OleDbType.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;

namespace CyvoLix
{
	/// <summary>
	/// The database table a data transfer writes into. Each of fields is a column of the table,
	/// filled from the source column of the same name.
	/// </summary>
	[Serializable]
	public class DTDest : ICloneable
	{
		public EPConnectionString connect = new EPConnectionString();
		public string TableName = "";
		public FieldList fields = new FieldList();

		public DTDest()
		{
		}

		static object convert(object v, OleDbType t)
		{
			if (v == null || v == DBNull.Value)
				return DBNull.Value;
			// An empty string becomes NULL for non-text column types, so "" sent to an Integer
			// column is stored as NULL. Text types keep the empty string.
			if (v is string && ((string)v).Length == 0 && t != OleDbType.VarWChar && t != OleDbType.WChar && t != OleDbType.VarChar
				&& t != OleDbType.Char && t != OleDbType.LongVarWChar && t != OleDbType.LongVarChar && t != OleDbType.BSTR)
				return DBNull.Value;
			switch (t)
			{
				case OleDbType.Boolean: return clsProperty.ToBool(v);
				case OleDbType.TinyInt: case OleDbType.UnsignedTinyInt: case OleDbType.SmallInt: case OleDbType.UnsignedSmallInt:
				case OleDbType.Integer: case OleDbType.UnsignedInt: case OleDbType.BigInt: case OleDbType.UnsignedBigInt:
					return clsProperty.ToLong(v);
				case OleDbType.Single: case OleDbType.Double: case OleDbType.Decimal: case OleDbType.Numeric:
				case OleDbType.Currency: case OleDbType.VarNumeric:
					return clsProperty.ToDouble(v);
				case OleDbType.Date: case OleDbType.DBDate: case OleDbType.DBTimeStamp: case OleDbType.Filetime:
					return clsProperty.ToDateTime(v);
				case OleDbType.Binary: case OleDbType.VarBinary: case OleDbType.LongVarBinary:
					return clsProperty.ToBytes(v);
			}
			return v;
		}

		/// <summary>
		/// Inserts the rows of tbl into the table, all or none. A failure is logged, and shown
		/// unless bSilent; it returns false then.
		/// </summary>
		public bool ReceiveData(DataTable tbl, bool bSilent)
		{
			// A missing connection, an empty field list or a blank table name returns false
			// without logging or showing anything.
			if (connect == null || fields == null || fields.Count == 0 || TableName.Length == 0)
				return false;
			try
			{
				// SqlClient gets named placeholders, while other providers get positional "?"
				// placeholders. With two fields the values read "@p0,@p1" or "?,?".
				bool named = connect.Provider == "System.Data.SqlClient";
				StringBuilder cols = new StringBuilder();
				StringBuilder vals = new StringBuilder();
				for (int i = 0; i < fields.Count; i++)
				{
					if (i > 0)
					{
						cols.Append(",");
						vals.Append(",");
					}
					cols.Append("[").Append(fields[i].Name).Append("]");
					vals.Append(named ? "@p" + i.ToString() : "?");
				}
				string sql = "INSERT INTO [" + TableName + "] (" + cols.ToString() + ") VALUES (" + vals.ToString() + ")";
				using (DbConnection con = connect.CreateConnection())
				{
					con.Open();
					using (DbTransaction trans = con.BeginTransaction())
					{
						foreach (DataRow row in tbl.Rows)
						{
							using (DbCommand cmd = con.CreateCommand())
							{
								cmd.Transaction = trans;
								cmd.CommandText = sql;
								for (int i = 0; i < fields.Count; i++)
								{
									DbParameter p = cmd.CreateParameter();
									// Parameters are always named @p plus the index. Providers
									// using "?" match them by the order they are added, which
									// follows the field list.
									p.ParameterName = "@p" + i.ToString();
									// A field missing from the source table is sent as null, which
									// convert turns into DBNull.
									object v = tbl.Columns.Contains(fields[i].Name) ? row[fields[i].Name] : null;
									p.Value = convert(v, fields[i].OleDbType);
									cmd.Parameters.Add(p);
								}
								cmd.ExecuteNonQuery();
							}
						}
						// Reached only if every row inserts. Any exception skips the commit and
						// goes to the catch.
						trans.Commit();
					}
				}
				return true;
			}
			catch (Exception e)
			{
				TransMethod.ReportError("Data transfer to table " + TableName, e, bSilent);
				return false;
			}
		}

		public object Clone()
		{
			// A deep copy: the connection and the field list are cloned, so editing the copy
			// leaves this destination unchanged.
			DTDest d = new DTDest();
			d.connect = connect == null ? null : (EPConnectionString)connect.Clone();
			d.TableName = TableName;
			d.fields = fields == null ? null : (FieldList)fields.Clone();
			return d;
		}

		public override string ToString()
		{
			return TableName;
		}
	}
}
