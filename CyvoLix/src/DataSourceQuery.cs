/*
 * Runs a database query as a data source and keeps its result until ClearData drops it. With
 * TimestampField set, each read keeps only rows newer than the last timestamp. The column list is
 * read separately from a schema-only run and cached per provider, connection string and query
 * text. Only the connection, query, timestamp column and timestamp are serialized; the result and
 * column caches start empty after loading or cloning.
 */
using System;
using System.Data;
using System.Data.Common;

namespace CyvoLix
{
	/// <summary>
	/// A data source that runs a query on a database. With TimestampField set, only the rows whose
	/// value in that column is later than Timestamp are read, and Timestamp moves on to the latest.
	/// </summary>
	[Serializable]
	public class DataSourceQuery : IEPDataSource, ICloneable
	{
		public EPConnectionString connect = new EPConnectionString();
		public EPQuery qry = new EPQuery();
		public string TimestampField = "";
		DateTime dtStamp = DateTime.MinValue;
		[NonSerialized]
		DataTable tbl = null;
		[NonSerialized]
		FieldList fields = null;
		[NonSerialized]
		string fieldsKey = null;

		public DataSourceQuery()
		{
		}

		DbCommand makeCommand(DbConnection con, string sql)
		{
			DbCommand cmd = con.CreateCommand();
			cmd.CommandText = sql;
			return cmd;
		}

		public DataTable DataSource
		{
			get
			{
				// An empty result is not cached, so the next read runs the query again.
				if (tbl == null)
				{
					string sql = qry.SelectQuery((EPParentTable)null);
					if (sql.Length == 0 || connect.ConnectionString.Length == 0)
						return null;
					DataTable t = new DataTable("Data");
					using (DbConnection con = connect.CreateConnection())
					{
						con.Open();
						using (DbDataReader r = makeCommand(con, sql).ExecuteReader())
							t.Load(r);
					}
					if (TimestampField.Length > 0 && t.Columns.Contains(TimestampField))
					{
						DateTime last = dtStamp;
						// Walks backwards so RemoveAt does not shift rows not yet visited.
						// Example: with dtStamp 10:00 and rows at 09:00, 10:30 and 11:00, the
						// 09:00 row is removed and dtStamp becomes 11:00.
						for (int i = t.Rows.Count - 1; i >= 0; i--)
						{
							DateTime d = clsProperty.ToDateTime(t.Rows[i][TimestampField]);
							if (d <= dtStamp)
								t.Rows.RemoveAt(i);
							else if (d > last)
								last = d;
						}
						t.AcceptChanges();
						dtStamp = last;
					}
					else
						dtStamp = DateTime.Now;
					if (t.Rows.Count > 0)
						tbl = t;
				}
				return tbl;
			}
		}

		public DateTime Timestamp
		{
			get { return dtStamp; }
			set { dtStamp = value; }
		}

		public FieldList Parameters
		{
			get { return qry.Parameters; }
		}

		/// <summary>
		/// The columns the query returns, read from the database once per query text; empty when
		/// the query cannot run.
		/// </summary>
		public FieldList SourceFields
		{
			get
			{
				string sql = qry.SelectQuery((EPParentTable)null);
				string key = connect.Provider + "|" + connect.ConnectionString + "|" + sql;
				// A failed read leaves an empty list cached under this key, so it is not retried
				// until the provider, connection string or query changes.
				if (fields == null || key != fieldsKey)
				{
					fields = new FieldList();
					fieldsKey = key;
					if (sql.Length > 0 && connect.ConnectionString.Length > 0)
					{
						try
						{
							using (DbConnection con = connect.CreateConnection())
							{
								con.Open();
								using (DbDataReader r = makeCommand(con, sql).ExecuteReader(CommandBehavior.SchemaOnly))
								{
									for (int i = 0; i < r.FieldCount; i++)
										fields.Add(new EPField(r.GetName(i), EPField.ToOleDbType(r.GetFieldType(i))));
								}
							}
						}
						catch (Exception)
						{
						}
					}
				}
				return fields;
			}
		}

		public void ClearData()
		{
			tbl = null;
		}

		/// <summary>
		/// Copies the settings but not the cached result or columns.
		/// </summary>
		public object Clone()
		{
			DataSourceQuery d = new DataSourceQuery();
			d.connect = (EPConnectionString)connect.Clone();
			d.qry = (EPQuery)qry.Clone();
			d.TimestampField = TimestampField;
			d.dtStamp = dtStamp;
			return d;
		}

		public override string ToString()
		{
			return clsAppGlobals.objUIText.GetText(EPDataTransfer.objMsg, 0) + ": " + qry.SQL;
		}
	}
}
