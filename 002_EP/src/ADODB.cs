using System;
using Mono.Data.Sqlite;

namespace EP
{
	/// <summary>
	/// The program's own access to a database file (a library): one statement per call, on a
	/// connection opened for it.
	/// </summary>
	public class ADODB
	{
		private string sFile;

		public ADODB(string dbFile)
		{
			sFile = dbFile;
		}
		private SqliteConnection open()
		{
			SqliteConnection cnn = new SqliteConnection("Data Source=" + sFile);
			cnn.Open();
			return cnn;
		}
		/// <summary>
		/// The first value of the query's first row as an integer; 0 when there is none.
		/// </summary>
		public int Get1Int32(string sql)
		{
			using (SqliteConnection cnn = open())
			using (SqliteCommand cmd = new SqliteCommand(sql, cnn))
			{
				object v = cmd.ExecuteScalar();
				return v == null || v is DBNull ? 0 : Convert.ToInt32(v);
			}
		}
		public void ExecuteSQL(string sql)
		{
			using (SqliteConnection cnn = open())
			using (SqliteCommand cmd = new SqliteCommand(sql, cnn))
				cmd.ExecuteNonQuery();
		}
	}
}
