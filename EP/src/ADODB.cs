using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace EP
{
	/// <summary>
	/// The program's own access to a database file (a project or a library): one statement per
	/// call, on a connection opened for it; values are passed as the parameters @p0, @p1, ...
	/// </summary>
	public class ADODB
	{
		private string sFile;

		/// <summary>
		/// The file's path may be written with backslashes (the library's): SQLite opens it with
		/// this system's separator.
		/// </summary>
		public ADODB(string dbFile)
		{
			sFile = dbFile.Replace('\\', System.IO.Path.DirectorySeparatorChar);
		}
		private SqliteCommand command(string sql, object[] args)
		{
			SqliteConnection cnn = new SqliteConnection("Data Source=" + sFile);
			cnn.Open();
			SqliteCommand cmd = new SqliteCommand(sql, cnn);
			for (int i = 0; i < args.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i.ToString(), args[i]);
			return cmd;
		}
		private static void close(SqliteCommand cmd)
		{
			cmd.Connection.Close();
			cmd.Dispose();
		}
		/// <summary>
		/// The first value of the query's first row; null when there is none.
		/// </summary>
		public object Get1Value(string sql, params object[] args)
		{
			SqliteCommand cmd = command(sql, args);
			try
			{
				object v = cmd.ExecuteScalar();
				return v is DBNull ? null : v;
			}
			finally
			{
				close(cmd);
			}
		}
		/// <summary>
		/// The first value of the query's first row as an integer; 0 when there is none.
		/// </summary>
		public int Get1Int32(string sql, params object[] args)
		{
			object v = Get1Value(sql, args);
			return v == null ? 0 : Convert.ToInt32(v);
		}
		public void ExecuteSQL(string sql, params object[] args)
		{
			SqliteCommand cmd = command(sql, args);
			try
			{
				cmd.ExecuteNonQuery();
			}
			finally
			{
				close(cmd);
			}
		}
		/// <summary>
		/// Runs an INSERT and gives the ID of the new row.
		/// </summary>
		public int Insert(string sql, params object[] args)
		{
			SqliteCommand cmd = command(sql, args);
			try
			{
				cmd.ExecuteNonQuery();
				cmd.CommandText = "SELECT last_insert_rowid()";
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
			finally
			{
				close(cmd);
			}
		}
		/// <summary>
		/// The rows of a query, each as its column values.
		/// </summary>
		public List<object[]> GetRows(string sql, params object[] args)
		{
			List<object[]> rows = new List<object[]>();
			SqliteCommand cmd = command(sql, args);
			try
			{
				using (SqliteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						object[] row = new object[r.FieldCount];
						r.GetValues(row);
						rows.Add(row);
					}
				}
			}
			finally
			{
				close(cmd);
			}
			return rows;
		}
	}
}
