using System;
using System.Data;

namespace CyvoLix
{
	/// <summary>
	/// A performer property bound to a field (BoundField) of a table performer: the table's row
	/// changes go to the handler the performer sets, which reads the field from the row.
	/// </summary>
	[Serializable]
	public class DataBind
	{
		public clsPerformer TablePerformer = new clsPerformer();
		public string BoundField = "";
		[NonSerialized]
		fnOnRowIndexChange onRowChange = null;
		[NonSerialized]
		EPTable boundTable = null;

		public EPTable Table
		{
			get { return TablePerformer == null ? null : TablePerformer.Owner as EPTable; }
		}
		public DataSet DataSource
		{
			get
			{
				EPTable t = Table;
				return t == null ? null : t.DS;
			}
		}
		/// <summary>
		/// Sets the handler of the table's row changes, in place of the one set before.
		/// </summary>
		public void SetOnRowChange(fnOnRowIndexChange f)
		{
			if (boundTable != null && onRowChange != null)
				boundTable.OnRowIndexChange -= onRowChange;
			onRowChange = f;
			boundTable = Table;
			if (boundTable != null && f != null)
				boundTable.OnRowIndexChange += f;
		}
		public void SetFieldAsFile(string field)
		{
			EPTable t = Table;
			if (t != null)
				t.SetFieldAsFile(field);
		}
	}
}
