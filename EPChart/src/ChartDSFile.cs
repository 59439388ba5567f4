/*
 * Supplies chart data from a delimited text file whose path is held in a clsPropFile.
 * showSelectionDialog picks the file, label levels and delimiter. GetData reads every line: the
 * first line sets the field count and the first column-label row, the next lines fill further
 * label rows, and the rest are data rows. pop splits fields on the shared Delimiter. Query,
 * delimiter and column label level count are serialized and copied by Copy and Clone.
 */
using System;
using System.Windows.Forms;
using CyvoLix;
using VBDialogs;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;

namespace EPChart
{
	/// <summary>
	/// Chart data derived from a text file
	/// </summary>
	[Serializable]
	public class ChartDSFile : ChartDS, ISerializable, ICloneable
	{
		// We are semantically equal to a clsProperty object that represents a file name
		private clsPropFile query = null;

		/// <summary>
		/// Field separator pop uses on every line; set by the label dialog and serialized under
		/// "c".
		/// </summary>
		public char Delimiter = ',';

		/// <summary>
		/// constructor
		/// </summary>
		public ChartDSFile()
		{
		}
		
		
		
		/// <summary>
		/// The file dialog edits a clone of the query, so query, label levels and delimiter change
		/// only when both dialogs return OK, the only case that returns true.
		/// </summary>
		public override bool showSelectionDialog(Form frmOwner, IPerformer owner)
		{
			// use file selection dialog
			clsPropFileDesc prop = new clsPropFileDesc();
			
			//set up input
			if( query == null )
				query = new clsPropFile();
			
			// use regular selection dialog
			prop.objProperty = query.Clone2();
			prop.SetOwner(owner);
			object retValue = query.getValue();
			
			if( prop.showSelectionDialog(frmOwner, ref retValue ) )
			{
				// user OK, show label definition dlg
				dlgPropChartLabels dlgLbl = new dlgPropChartLabels();
				dlgLbl.LoadData(ColumnLabelLevelCount,RowLabelLevelCount);
				dlgLbl.LoadDelimiter(Delimiter);
				if( clsAppGlobals.ShowModule( dlgLbl, frmOwner ) == DialogResult.OK )
				{
					query = prop.objProperty as clsPropFile;
					ColumnLabelLevelCount = dlgLbl.nColLevels;
					RowLabelLevelCount = dlgLbl.nRowLevels;
					Delimiter = dlgLbl.cDelimiter;
					dlgLbl.Dispose();
					return true;
				}
				dlgLbl.Dispose();
			}
			return false;
		}
		public override string TypeName()
		{
			return "Text file";
		}

		public void SetQuery( clsPropFile qry )
		{
			query = qry;
		}

		public clsPropFile GetQuery()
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
			// Creates an empty query when none exists, so the restoring constructor always finds a
			// "q" entry.
			if( query == null )
				query = new clsPropFile();
			info.AddValue("q", query, typeof(clsPropFile));
			info.AddValue("c", Delimiter);
			info.AddValue("l", ColumnLabelLevelCount);
		}
		/// <summary>
		/// Serialization: Restore
		/// </summary>
		protected ChartDSFile(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			query = (clsPropFile)info.GetValue("q", typeof(clsPropFile) );
			Delimiter = info.GetChar("c");
			ColumnLabelLevelCount = info.GetInt16("l");
		}
		#endregion
		#region ICloneable Members
		public override object Clone()
		{
			ChartDSFile retval = new ChartDSFile();
			retval.Copy(this);
			return retval;
		}
		public override void Copy( ChartDS v )
		{
			base.Copy( v );
			// Throws InvalidCastException when v is not a ChartDSFile; a null source query leaves
			// this query unchanged.
			ChartDSFile src = (ChartDSFile)v;
			clsPropFile p = src.GetQuery();
			if( p != null )
			{
				SetQuery( (clsPropFile)p.Clone2() );
			}
			Delimiter = src.Delimiter;
			ColumnLabelLevelCount = src.GetColumnLabelLevelCount();
		}
		#endregion

		public override string ToString()
		{
			if( query != null )
				return TypeName()+" - "+query.ToDispString();
			return TypeName();
		}

		public void SetColumnLabelLevelCount( short n )
		{
			ColumnLabelLevelCount = n;
		}

		/// <summary>
		/// Removes the first field from s and returns it. With ',': "a,b" returns "a" and leaves
		/// "b"; ",b" returns "" and leaves "b"; "b" returns "b" and leaves ""; null returns "" and
		/// sets s to "".
		/// </summary>
		protected string pop( ref string s )
		{
			if( s==null )
			{
				s = "";
				return "";
			}
			string retval;
			int i = s.IndexOf( Delimiter );

			if( i<0 )
			{	// not found
				retval = s;
				s = "";
				return retval;
			}
			else if ( i == 0) 
			{	// found at beginning
				s = s.Substring(1);
				return "";
			}
			else
			{
				retval = s.Substring(0,i);
				s = s.Substring( i+1 );
				return retval;
			}

		}

		public override object[,] GetData()
		{
			if( query != null )
			{
				string file = clsProperty.ToString( query.getCoreValue() );
				if( file != null )
				{
					if(System.IO.File.Exists(file))
					{
						string sLine;
						ArrayList arr = new ArrayList();
						StreamReader objReader = new StreamReader(file);
						while ((sLine = objReader.ReadLine()) != null) 
						{
							arr.Add(sLine);
						}
						objReader.Close();
						if( arr.Count > 0 )
						{
							int i = 0; // current row
							int c = 0; // current column
							ArrayList sarr = new ArrayList();
							sLine = arr[i].ToString();
							i++;// advance rows
							string sNext;
							// A trailing delimiter adds no empty field, since the loop stops once
							// the line is empty; "Region,Q1,Q2" gives c = 3.
							while( sLine.Length > 0 )
							{
								sNext = pop( ref sLine );
								sNext = sNext.Trim();
								sarr.Add( sNext );
							}
							c = sarr.Count;
							// Needs both label level counts positive and at least one value column
							// after the row label fields.
							if( ColumnLabelLevelCount > 0 && c > 0 && RowLabelLevelCount > 0 && RowLabelLevelCount < c )
							{
								// With RowLabelLevelCount 1 and c 3 there are 2 value columns,
								// labelled Q1 and Q2.
								nColumnCount = (short)(c-RowLabelLevelCount);
								ColumnLabels = new string[ColumnLabelLevelCount, nColumnCount];

								// populate column labels
								for( int n=RowLabelLevelCount; n < c; n++ )
								{
									ColumnLabels[0,n-RowLabelLevelCount] = sarr[n].ToString();
								}
								
								// i starts at 1, so these lines fill label rows 1 to
								// ColumnLabelLevelCount-1; a line that runs out of fields leaves
								// later labels null.
								for( ; i < ColumnLabelLevelCount && i < arr.Count ; i++ )
								{
									sLine = arr[i].ToString();
									for( int ec = 0; ec < RowLabelLevelCount; ec++ ) // discard row label fields
									{
										pop( ref sLine );
									}
									for( int n=RowLabelLevelCount; n < c; n++ )
									{
										sNext = pop( ref sLine );
										sNext = sNext.Trim();
										ColumnLabels[i,n-RowLabelLevelCount] = sNext;
										if( sLine.Length==0 )
											break;
									}
									
								}
								nRowCount = (short)(arr.Count - i);
								if( nRowCount >0 )
								{
									double val = 0;
									object[,] retval = new object[nRowCount,c];
									for(int r=0; r < nRowCount; r++)
									{
										sLine = arr[i].ToString();
										i++;
										for( int n = 0; n < c; n++ )
										{
											sNext = pop( ref sLine );
											sNext = sNext.Trim();
											// A line shorter than c yields "" for missing fields:
											// a missing row label becomes "" and a missing value
											// 0.
											if( n<RowLabelLevelCount )
											{
												retval[r,n] = sNext;
									
											}
											else
											{
												try
												{
													// An unparsable value becomes 0, so "North,5,x"
													// gives North, 5, 0.
													val = Convert.ToDouble( sNext );
												}
												catch
												{
													val = 0;
												}
												retval[r,n] = val;
											}
										} // for n
									} // for r
									return retval;
								} // if nRowCount
							} // if ColumnLabels
						} // if list
					} // if exists
				} // if null
			} // if query
			// Reached when the query or path is null, the file is absent or empty, the label
			// counts fail the check, or no data rows remain.
			return null;
		}
	} // class ChartDSFile
} // namespace EPChart
