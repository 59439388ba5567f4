using System;
using System.Data;

namespace CyvoLix
{
	/// <summary>
	/// A source of rows for a data transfer. DataSource reads the rows changed after Timestamp and
	/// moves Timestamp on to the newest row read; the rows are kept until ClearData.
	/// </summary>
	public interface IEPDataSource
	{
		DataTable DataSource { get; }
		DateTime Timestamp { get; set; }
		/// <summary>
		/// Query parameters (Name and Value of each); null when the source takes none.
		/// </summary>
		FieldList Parameters { get; }
		FieldList SourceFields { get; }
		void ClearData();
	}
}
