using System;
using System.Data.Common;

namespace CyvoLix
{
	/// <summary>
	/// A database connection: the ADO.NET provider (its invariant name, e.g. System.Data.OleDb or
	/// Mono.Data.Sqlite) and the connection string.
	/// </summary>
	[Serializable]
	public class EPConnectionString : ICloneable
	{
		public const string OleDb = "System.Data.OleDb";
		string sConnect = "";
		public string Provider = OleDb;

		public EPConnectionString()
		{
		}
		public EPConnectionString(string provider, string connectionString)
		{
			Provider = provider;
			ConnectionString = connectionString;
		}

		public string ConnectionString
		{
			get { return sConnect; }
			set { sConnect = value == null ? "" : value; }
		}

		/// <summary>
		/// A new, closed connection of the provider.
		/// </summary>
		public DbConnection CreateConnection()
		{
			DbProviderFactory f = DbProviderFactories.GetFactory(string.IsNullOrEmpty(Provider) ? OleDb : Provider);
			DbConnection con = f.CreateConnection();
			con.ConnectionString = sConnect;
			return con;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		public override string ToString()
		{
			return sConnect;
		}
	}
}
