using System;
using System.Collections.Generic;
using System.Data;

namespace CyvoLix
{
	/// <summary>
	/// The rows of a table performer: the first table of DS, read one current row at a time. A
	/// move of the current row is handed to the performers bound to its fields (DataBind).
	/// </summary>
	public class EPTable
	{
		public DataSet DS = new DataSet();
		int nRow = -1;
		readonly List<string> fileFields = new List<string>();

		public event fnOnRowIndexChange OnRowIndexChange;

		public DataRow CurrentRow
		{
			get
			{
				if (DS.Tables.Count == 0 || nRow < 0 || nRow >= DS.Tables[0].Rows.Count)
					return null;
				return DS.Tables[0].Rows[nRow];
			}
		}
		public int CurrentRowIndex
		{
			get { return nRow; }
			set
			{
				nRow = value;
				if (OnRowIndexChange != null)
					OnRowIndexChange(this, CurrentRow, null);
			}
		}
		/// <summary>
		/// Marks a field whose values are file names.
		/// </summary>
		public void SetFieldAsFile(string field)
		{
			if (!fileFields.Contains(field))
				fileFields.Add(field);
		}
		public bool IsFileField(string field)
		{
			return fileFields.Contains(field);
		}
		/// <summary>
		/// Writes a value into field number index of the current row.
		/// </summary>
		public void SaveField(int index, object value)
		{
			DataRow r = CurrentRow;
			if (r != null)
				r[index] = value;
		}
	}
}
