using System;
using System.Windows.Forms;
using CyvoLix;
using VBDialogs;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;

namespace EPChart
{
	/// <summary>
	/// MSChart data equal to the RowSource of an EPGrid
	/// </summary>
	[Serializable]
	public class ChartDSGrid : ChartDS, ISerializable, ICloneable
	{
		// We are semantically equal to a clsPerformer object that represents a query
		private clsPerformer query = null;

		/// <summary>
		/// constructor
		/// </summary>
		public ChartDSGrid()
		{
		}
		
		/// <summary>
		/// this is called after query has been initialized
		/// we connect ourself to the table's requery event
		/// </summary>
		/// <param name="eh"></param>
		public override void LinkToSource( EventHandler eh )
		{
			// Without a query there is no table to subscribe to, so the handler is silently not
			// attached.
			if( query != null )
			{
				// Only an EPTable owner raises OnRequery; any other owner type leaves the chart
				// unlinked.
				EPTable tbl = query.Owner as EPTable;
				if(tbl != null)
				{
					tbl.OnRequery += eh;
				}
			}
		}
		
		public override bool showSelectionDialog(Form frmOwner, IPerformer owner)
		{
			// use generic performer selection dialog
			// we don't need perminant mapping
			clsPropPerformerDesc prop = new clsPropPerformerDesc();
			
			//set up input
			if( query == null )
				query = new clsPerformer();
			
			// use regular selection dialog
			prop.objProperty.setTypeAndValue(query);
			prop.SetOwner(owner);
			prop.tpPerformer = typeof(CyvoLix.EPTable);
			// The dialog writes its choice into retValue; query is replaced only after the label
			// dialog also returns OK.
			object retValue = query;
			
			if( prop.showSelectionDialog(frmOwner, ref retValue ) )
			{
				// user OK, show label definition dlg
				dlgPropChartLabels dlgLbl = new dlgPropChartLabels();
				dlgLbl.LoadData(ColumnLabelLevelCount,RowLabelLevelCount);
				// Column label levels are disabled here because GetData always takes one column
				// label level from the column names.
				dlgLbl.DisableColLevl();
				if( clsAppGlobals.ShowModule( dlgLbl, frmOwner ) == DialogResult.OK )
				{
					// Cancelling the label dialog keeps the previous query even though a new table
					// was picked.
					query = (clsPerformer)retValue;
					ColumnLabelLevelCount = dlgLbl.nColLevels;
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
			return "Data Table";
		}

		public void SetQuery( clsPerformer qry )
		{
			query = qry;
		}

		public clsPerformer GetQuery()
		{
			return query;
		}

		#region serialize functions
		/// <summary>
		/// Serialization: Store current data
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData( info, context );
			// A missing query is replaced by an empty one so the "q" entry always exists for the
			// restoring constructor.
			if( query == null )
				query = new clsPerformer();
			info.AddValue("q", query, typeof(clsPerformer));
		}
		/// <summary>
		/// Serialization: Restore
		/// </summary>
		protected ChartDSGrid(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			query = (clsPerformer)info.GetValue("q", typeof(clsPerformer) );
		}
		#endregion
		#region ICloneable Members
		public override object Clone()
		{
			ChartDSGrid retval = new ChartDSGrid();
			retval.Copy(this);
			return retval;
		}
		public override void Copy( ChartDS v )
		{
			base.Copy( v );
			ChartDSGrid src = (ChartDSGrid)v;
			// A null source query leaves this object's own query unchanged rather than clearing
			// it.
			clsPerformer q = src.GetQuery();
			if( q != null )
			{
				SetQuery( (clsPerformer)q.Clone() );
			}
		}
		#endregion

		public override string ToString()
		{
			if( query != null && query.Owner != null)
				return ((CyvoLix.Iepid)query.Owner).StaticTypeName +" - "+((CyvoLix.Iepid)query.Owner).InstanceName;
			return TypeName();
		}
		
		/// <summary>
		/// Always 1, because the labels come from the DataTable column names rather than from data
		/// rows.
		/// </summary>
		public override short GetColumnLabelLevelCount() // we don't use column labels but programmatically
		{
			return 1;
		}

		public override object[,] GetData()
		{
			ColumnLabels = null;
			if( query != null  )
			{
				EPTable tbl = query.Owner as EPTable;
				// Only the first table of the DataSet is charted.
				DataSet ds = tbl != null ? tbl.DS : null;
				if( ds != null && ds.Tables.Count>0 )
				{
					DataTable dt = ds.Tables[0];
					if( dt != null )
					{
						if( dt.Columns.Count > 0 )
						{	// copy
							// At least one column must be left for values; for example 5 columns
							// with 2 row label levels give 3 value columns.
							if( RowLabelLevelCount > 0 && RowLabelLevelCount < dt.Columns.Count )
							{
								ColumnLabelLevelCount = 1;
								nColumnCount = (short)(dt.Columns.Count-RowLabelLevelCount);

								// populate column labels
								ColumnLabels = new string[1,nColumnCount];
								for( int c=RowLabelLevelCount; c < dt.Columns.Count; c++ )
								{
									ColumnLabels[0,c-RowLabelLevelCount] = dt.Columns[c].ColumnName;
								}
								double val = 0;
								// Truncated to short, so more than 32767 rows would wrap.
								nRowCount = (short)dt.Rows.Count;
								object[,] retval = new object[dt.Rows.Count,dt.Columns.Count];
								
								for( int r=0; r < dt.Rows.Count; r++ )
								{
									for( int c = 0; c < dt.Columns.Count; c++ )
									{
										if( c < RowLabelLevelCount )
										{
											// Row label cells keep their original object type,
											// unconverted.
											retval[r,c] = dt.Rows[r][c];
									
										}
										else
										{
											try
											{
												val = Convert.ToDouble( dt.Rows[r][c] );
											}
											catch
											{
												// Cells that cannot be converted, including DBNull,
												// are plotted as 0.
												val = 0;
											}
											retval[r,c] = val;
										}
									}
								}
								return retval;
							} // if RowLabelLevelCount	
						} // if cols
					} // if dt
				} // if ds
			} // if query
			return null;
		}

	} // class ChartDSGrid
} // namespace EPChart
