using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace CyvoLix
{
	/// <summary>
	/// A SELECT statement. Each @Name in it is a parameter: Parameters holds one field per name,
	/// and SelectQuery puts each parameter's value in as an SQL literal.
	/// </summary>
	[Serializable]
	public class EPQuery : ICloneable
	{
		static Regex rxParam = new Regex(@"@(\w+)");
		string sSQL = "";
		FieldList parameters = new FieldList();

		public EPQuery()
		{
		}
		public EPQuery(string sql)
		{
			SQL = sql;
		}

		/// <summary>
		/// Setting it rebuilds Parameters from the @names, keeping the values of names kept.
		/// </summary>
		public string SQL
		{
			get { return sSQL; }
			set
			{
				sSQL = value == null ? "" : value.Trim();
				FieldList l = new FieldList();
				foreach (Match m in rxParam.Matches(sSQL))
				{
					string name = m.Groups[1].Value;
					if (l[name] == null)
					{
						EPField f = parameters[name];
						l.Add(f != null ? f : new EPField(name, System.Data.OleDb.OleDbType.VarWChar));
					}
				}
				parameters = l;
			}
		}

		public FieldList Parameters
		{
			get { return parameters; }
		}

		/// <summary>
		/// The statement to run, with the parameter values in place. With a parent table, only the
		/// rows whose link fields equal the parent row's values are selected.
		/// </summary>
		public string SelectQuery(EPParentTable parent)
		{
			if (sSQL.Length == 0)
				return "";
			string s = rxParam.Replace(sSQL, delegate(Match m)
			{
				EPField f = parameters[m.Groups[1].Value];
				return f == null ? m.Value : SqlLiteral(f.Value);
			});
			if (parent != null && parent.Links.Count > 0)
			{
				StringBuilder sb = new StringBuilder("SELECT * FROM (");
				sb.Append(s.TrimEnd(';')).Append(") q WHERE ");
				for (int i = 0; i < parent.Links.Count; i++)
				{
					EPField f = parent.Links[i];
					if (i > 0)
						sb.Append(" AND ");
					sb.Append("q.[").Append(f.Name).Append("]");
					sb.Append(f.Value == null || f.Value == DBNull.Value ? " IS NULL" : " = " + SqlLiteral(f.Value));
				}
				s = sb.ToString();
			}
			return s;
		}

		/// <summary>
		/// A value written as SQL: NULL, a number, or a quoted string (dates as yyyy-MM-dd HH:mm:ss).
		/// </summary>
		public static string SqlLiteral(object v)
		{
			if (v == null || v == DBNull.Value)
				return "NULL";
			if (v is bool)
				return (bool)v ? "1" : "0";
			if (v is DateTime)
				return "'" + ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
			if (v is byte || v is sbyte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong
				|| v is float || v is double || v is decimal)
				return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
			return "'" + clsProperty.ToString(v).Replace("'", "''") + "'";
		}

		public object Clone()
		{
			EPQuery q = new EPQuery();
			q.sSQL = sSQL;
			q.parameters = (FieldList)parameters.Clone();
			return q;
		}

		public override string ToString()
		{
			return sSQL;
		}
	}

	/// <summary>
	/// The master row a detail query is limited to: each link field names a column of the query,
	/// and its Value is the master row's value for it.
	/// </summary>
	[Serializable]
	public class EPParentTable
	{
		public string TableName = "";
		public FieldList Links = new FieldList();
	}
}
