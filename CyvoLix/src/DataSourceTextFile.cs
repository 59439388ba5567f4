using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;

namespace CyvoLix
{
	/// <summary>
	/// A data source that reads a delimited text file, one row a line. The file is read again
	/// only when it was written after Timestamp; Timestamp then becomes its write time.
	/// </summary>
	[Serializable]
	public class DataSourceTextFile : IEPDataSource, ICloneable
	{
		public string FileName = "";
		public enumSourceTextDelimiter Delimiter = enumSourceTextDelimiter.Comma;
		/// <summary>
		/// The first line holds the field names; otherwise the fields are Column1, Column2, ...
		/// </summary>
		public bool FirstRowNames = true;
		DateTime dtStamp = DateTime.MinValue;
		[NonSerialized]
		DataTable tbl = null;

		public DataSourceTextFile()
		{
		}

		/// <summary>
		/// Splits a line at the delimiter; with commas a value may be quoted ("a,b" and "say ""hi""").
		/// </summary>
		public string[] SplitLine(string line)
		{
			if (Delimiter == enumSourceTextDelimiter.TAB)
				return line.Split('\t');
			ArrayList vals = new ArrayList();
			StringBuilder sb = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					{
						sb.Append('"');
						i++;
					}
					else if (c == '"')
						quoted = false;
					else
						sb.Append(c);
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					vals.Add(sb.ToString());
					sb.Length = 0;
				}
				else
					sb.Append(c);
			}
			vals.Add(sb.ToString());
			return (string[])vals.ToArray(typeof(string));
		}

		string[] columnNames(string firstLine)
		{
			string[] v = SplitLine(firstLine);
			for (int i = 0; i < v.Length; i++)
				if (!FirstRowNames || v[i].Trim().Length == 0)
					v[i] = "Column" + (i + 1).ToString();
				else
					v[i] = v[i].Trim();
			return v;
		}

		public DataTable DataSource
		{
			get
			{
				if (tbl == null && FileName.Length > 0)
				{
					DateTime written = File.GetLastWriteTime(FileName);
					if (written <= dtStamp)
						return null;
					string[] lines = File.ReadAllLines(FileName);
					if (lines.Length == 0)
						return null;
					DataTable t = new DataTable("Data");
					foreach (string name in columnNames(lines[0]))
						t.Columns.Add(t.Columns.Contains(name) ? name + (t.Columns.Count + 1).ToString() : name, typeof(string));
					for (int i = FirstRowNames ? 1 : 0; i < lines.Length; i++)
					{
						if (lines[i].Length == 0)
							continue;
						string[] v = SplitLine(lines[i]);
						DataRow r = t.NewRow();
						for (int k = 0; k < v.Length && k < t.Columns.Count; k++)
							r[k] = v[k];
						t.Rows.Add(r);
					}
					dtStamp = written;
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
			get { return null; }
		}

		/// <summary>
		/// The fields named by the first line of the file; empty when it cannot be read.
		/// </summary>
		public FieldList SourceFields
		{
			get
			{
				FieldList l = new FieldList();
				try
				{
					if (FileName.Length > 0 && File.Exists(FileName))
					{
						using (StreamReader r = new StreamReader(FileName))
						{
							string s = r.ReadLine();
							if (s != null)
								foreach (string name in columnNames(s))
									l.Add(new EPField(name, System.Data.OleDb.OleDbType.VarWChar));
						}
					}
				}
				catch (Exception)
				{
				}
				return l;
			}
		}

		public void ClearData()
		{
			tbl = null;
		}

		public object Clone()
		{
			DataSourceTextFile d = (DataSourceTextFile)MemberwiseClone();
			d.tbl = null;
			return d;
		}

		public override string ToString()
		{
			return clsAppGlobals.objUIText.GetText(EPDataTransfer.objMsg, 1) + ": " + FileName;
		}
	}
}
