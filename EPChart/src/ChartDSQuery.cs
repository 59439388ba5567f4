/*
 * Supplies chart rows from a database query held in a DataSourceQuery. showSelectionDialog edits a
 * copy of the query and then the number of row-label columns, and keeps both only when both
 * dialogs end with OK. GetData reads the query's table into the label-and-value grid ChartDS
 * describes, with the column names as the single level of column labels. Copy and Clone give each
 * copy a separate query by cloning it.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CyvoLix;
using VBDialogs;

namespace EPChart
{
	/// <summary>
	/// Chart data from a database query: the rows it returns, the first RowLabelLevelCount columns
	/// as row labels and the names of the others as the column labels.
	/// </summary>
	[Serializable]
	public class ChartDSQuery : ChartDS, ISerializable, ICloneable
	{
		private DataSourceQuery query = new DataSourceQuery();

		public ChartDSQuery()
		{
		}

		public override bool showSelectionDialog(Form frmOwner, IPerformer owner)
		{
			// Edits go to a clone, so cancelling either dialog leaves the current query unchanged.
			DataSourceQuery q = (DataSourceQuery)query.Clone();
			dlgEditFields dlg = new dlgEditFields();
			dlg.LoadData(TypeName(), q);
			if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				dlgPropChartLabels dlgLbl = new dlgPropChartLabels();
				dlgLbl.LoadData(ColumnLabelLevelCount, RowLabelLevelCount);
				// GetData takes the column labels from the column names, so their level count is
				// fixed at 1.
				dlgLbl.DisableColLevl();
				if (clsAppGlobals.ShowModule(dlgLbl, frmOwner) == DialogResult.OK)
				{
					query = q;
					RowLabelLevelCount = dlgLbl.nRowLevels;
					dlgLbl.Dispose();
					return true;
				}
				dlgLbl.Dispose();
			}
			return false;
		}
		public override string TypeName()
		{
			return "Database query";
		}
		public void SetQuery(DataSourceQuery qry)
		{
			query = qry;
		}
		public DataSourceQuery GetQuery()
		{
			return query;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("q", query, typeof(DataSourceQuery));
		}
		protected ChartDSQuery(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			query = (DataSourceQuery)info.GetValue("q", typeof(DataSourceQuery));
		}
		public override object Clone()
		{
			ChartDSQuery retval = new ChartDSQuery();
			retval.Copy(this);
			return retval;
		}
		public override void Copy(ChartDS v)
		{
			base.Copy(v);
			// v must be a ChartDSQuery, else the cast throws InvalidCastException.
			query = (DataSourceQuery)((ChartDSQuery)v).GetQuery().Clone();
		}
		public override string ToString()
		{
			return query.qry.SQL.Length > 0 ? TypeName() + " - " + query.qry.SQL : TypeName();
		}
		/// <summary>
		/// The labels come from the column names: one level.
		/// </summary>
		public override short GetColumnLabelLevelCount()
		{
			return 1;
		}

		public override object[,] GetData()
		{
			ColumnLabels = null;
			query.ClearData();
			DataTable dt = query.DataSource;
			// At least one label column and one value column are needed. For example, with 4
			// columns and RowLabelLevelCount 1 there are 3 value columns, labelled by the names of
			// columns 1 to 3.
			if (dt == null || RowLabelLevelCount <= 0 || RowLabelLevelCount >= dt.Columns.Count)
				return null;
			nColumnCount = (short)(dt.Columns.Count - RowLabelLevelCount);
			ColumnLabels = new string[1, nColumnCount];
			for (int c = RowLabelLevelCount; c < dt.Columns.Count; c++)
				ColumnLabels[0, c - RowLabelLevelCount] = dt.Columns[c].ColumnName;
			nRowCount = (short)dt.Rows.Count;
			// Each row keeps every column: the label cells as read and the value cells as doubles.
			// A value that cannot be converted, such as DBNull or text, becomes 0.0.
			object[,] retval = new object[dt.Rows.Count, dt.Columns.Count];
			for (int r = 0; r < dt.Rows.Count; r++)
			{
				for (int c = 0; c < dt.Columns.Count; c++)
				{
					if (c < RowLabelLevelCount)
						retval[r, c] = dt.Rows[r][c];
					else
					{
						try
						{
							retval[r, c] = Convert.ToDouble(dt.Rows[r][c]);
						}
						catch
						{
							retval[r, c] = 0.0;
						}
					}
				}
			}
			return retval;
		}
	}
}
