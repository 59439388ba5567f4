using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CyvoLix;

namespace EPChart
{
	/// <summary>
	/// Where a chart's data comes from. GetData gives the rows: the first RowLabelLevelCount cells
	/// of a row are its labels, the others its values; it also sets RowCount, ColumnCount (value
	/// columns) and the ColumnLabelLevelCount levels of column labels (GetColumnLabels).
	/// </summary>
	[Serializable]
	public abstract class ChartDS : ISerializable, ICloneable
	{
		public short RowLabelLevelCount = 1;
		protected short ColumnLabelLevelCount = 1;
		protected short nRowCount = 0;
		protected short nColumnCount = 0;
		protected string[,] ColumnLabels = null;

		public ChartDS()
		{
		}
		protected ChartDS(SerializationInfo info, StreamingContext context)
		{
			RowLabelLevelCount = info.GetInt16("rl");
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("rl", RowLabelLevelCount);
		}

		public abstract object[,] GetData();
		public abstract bool showSelectionDialog(Form frmOwner, IPerformer owner);
		public abstract string TypeName();
		public abstract object Clone();

		public virtual void Copy(ChartDS v)
		{
			RowLabelLevelCount = v.RowLabelLevelCount;
			ColumnLabelLevelCount = v.ColumnLabelLevelCount;
		}
		/// <summary>
		/// eh is called when the source has new data; a source that cannot tell never calls it.
		/// </summary>
		public virtual void LinkToSource(EventHandler eh)
		{
		}
		public virtual short GetColumnLabelLevelCount()
		{
			return ColumnLabelLevelCount;
		}
		/// <summary>
		/// The column labels of the last GetData, [level, column]; null when it had none.
		/// </summary>
		public object[,] GetColumnLabels()
		{
			return ColumnLabels;
		}
		public short RowCount
		{
			get { return nRowCount; }
		}
		public short ColumnCount()
		{
			return nColumnCount;
		}
	}
}
