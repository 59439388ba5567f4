using System;
using System.Data;

namespace CyvoLix
{
	/// <summary>
	/// Links a performer to a column (BoundField) of a data table performer (an EPTable): the
	/// performer follows the table's current row.
	/// </summary>
	[Serializable]
	public class DataBind : ICloneable
	{
		/// <summary>
		/// The EPTable, by page and ID.
		/// </summary>
		public clsPerformer table = new clsPerformer();
		public string BoundField = "";

		public DataBind()
		{
		}
		public DataBind(clsPerformer tbl, string field)
		{
			table = tbl;
			BoundField = field == null ? "" : field;
		}
		public EPTable Table
		{
			get { return table == null ? null : table.Owner as EPTable; }
		}
		/// <summary>
		/// The rows of the table; null when the table is not found.
		/// </summary>
		public DataSet DataSource
		{
			get
			{
				EPTable t = Table;
				return t == null ? null : t.DS;
			}
		}
		/// <summary>
		/// The bound column as a Windows Forms binding names it in DataSource: "table.column".
		/// </summary>
		public string DataMember1
		{
			get
			{
				DataSet ds = DataSource;
				if (BoundField.Length == 0 || ds == null || ds.Tables.Count == 0)
					return "";
				return ds.Tables[0].TableName + "." + BoundField;
			}
		}
		/// <summary>
		/// h is called with each new current row of the table.
		/// </summary>
		public void SetOnRowChange(fnOnRowIndexChange h)
		{
			EPTable t = Table;
			if (t != null)
			{
				t.OnRowIndexChange -= h;
				t.OnRowIndexChange += h;
			}
		}
		public void SetFieldAsFile(string field)
		{
			EPTable t = Table;
			if (t != null)
				t.SetFieldAsFile(field);
		}
		public object Clone()
		{
			DataBind d = (DataBind)MemberwiseClone();
			d.table = new clsPerformer();
			if (table != null)
			{
				d.table.PageID = table.PageID;
				d.table.ControlID = table.ControlID;
			}
			return d;
		}
		public override string ToString()
		{
			EPTable t = Table;
			return t == null ? "" : ((Iepid)t).InstanceName + "." + BoundField;
		}
	}
}
