// Stand-in for Interop.MSChart20Lib.dll, the interop types of the MS Chart ActiveX (MSCHRT20.OCX): the
// Vt* enums and the chart's Plot, Title, Footnote and DataGrid objects, with the members EPChart and the
// stand-in AxMSChart use. The objects keep what is set on them and say when it changes, so the chart
// can draw anew; DataGrid holds the chart's values and labels.
using System;

namespace MSChart20Lib
{
	/// <summary>
	/// Chart types, named and numbered as PropChartTypeDesc lists them.
	/// </summary>
	public enum VtChChartType
	{
		VtChChartType3dBar = 0,
		VtChChartType2dBar = 1,
		VtChChartType3dLine = 2,
		VtChChartType2dLine = 3,
		VtChChartType3dArea = 4,
		VtChChartType2dArea = 5,
		VtChChartType3dStep = 6,
		VtChChartType2dStep = 7,
		VtChChartType3dCombination = 8,
		VtChChartType2dCombination = 9,
		VtChChartType3dHorizontalBar = 10,
		VtChChartType2dHorizontalBar = 11,
		VtChChartType3dClusteredBar = 12,
		VtChChartType3dPie = 13,
		VtChChartType2dPie = 14,
		VtChChartType3dDoughnut = 15,
		VtChChartType2dXY = 16,
		VtChChartType2dPolar = 17,
		VtChChartType2dRadar = 18,
		VtChChartType2dBubble = 19,
		VtChChartType2dHiLo = 20,
		VtChChartType2dGantt = 21,
		VtChChartType3dGantt = 22,
		VtChChartType3dSurface = 23,
		VtChChartType2dContour = 24,
		VtChChartType3dScatter = 25,
		VtChChartType3dXYZ = 26,
	}

	/// <summary>
	/// Series types, named and numbered as PropChartSeriesTypeDesc lists them.
	/// </summary>
	public enum VtChSeriesType
	{
		VtChSeriesTypeVaries = -2,
		VtChSeriesTypeDefault = -1,
		VtChSeriesType3dBar = 0,
		VtChSeriesType2dBar = 1,
		VtChSeriesType3dHorizontalBar = 2,
		VtChSeriesType2dHorizontalBar = 3,
		VtChSeriesType3dClusteredBar = 4,
		VtChSeriesType3dLine = 5,
		VtChSeriesType2dLine = 6,
		VtChSeriesType3dArea = 7,
		VtChSeriesType2dArea = 8,
		VtChSeriesType3dStep = 9,
		VtChSeriesType2dStep = 10,
		VtChSeriesType2dXY = 11,
		VtChSeriesType2dPolar = 12,
		VtChSeriesType2dRadarLine = 13,
		VtChSeriesType2dRadarArea = 14,
		VtChSeriesType2dBubble = 15,
		VtChSeriesType2dHiLo = 16,
		VtChSeriesType2dHLC = 17,
		VtChSeriesType2dHLCRight = 18,
		VtChSeriesType2dOHLC = 19,
		VtChSeriesType2dOHLCBar = 20,
		VtChSeriesType2dGantt = 21,
		VtChSeriesType3dGantt = 22,
		VtChSeriesType3dPie = 23,
		VtChSeriesType2dPie = 24,
		VtChSeriesType3dDoughnut = 25,
		VtChSeriesType2dDates = 26,
		VtChSeriesType3dBarHiLo = 27,
		VtChSeriesType2dBarHiLo = 28,
		VtChSeriesType3dHorizontalBarHiLo = 29,
		VtChSeriesType2dHorizontalBarHiLo = 30,
		VtChSeriesType3dClusteredBarHiLo = 31,
		VtChSeriesType3dSurface = 32,
		VtChSeriesType2dContour = 33,
		VtChSeriesType3dXYZ = 34,
	}

	public enum VtChDrawMode
	{
		VtChDrawModeDraw = 0,
		VtChDrawModeBlit = 1,
	}

	public enum VtTextLengthType
	{
		VtTextLengthTypeVirtual = 0,
		VtTextLengthTypeDevice = 1,
	}

	public enum VtAngleUnits
	{
		VtAngleUnitsDegrees = 0,
		VtAngleUnitsRadians = 1,
		VtAngleUnitsGrads = 2,
	}

	public enum VtProjectionType
	{
		VtProjectionTypePerspective = 0,
		VtProjectionTypeOblique = 1,
		VtProjectionTypeOrthogonal = 2,
		VtProjectionTypeFrontal = 3,
		VtProjectionTypeOverhead = 4,
	}

	public enum VtSortType
	{
		VtSortTypeNone = 0,
		VtSortTypeAscending = 1,
		VtSortTypeDescending = 2,
	}

	public enum VtChSubPlotLabelLocationType
	{
		VtChSubPlotLabelLocationTypeNone = 0,
		VtChSubPlotLabelLocationTypeAbove = 1,
		VtChSubPlotLabelLocationTypeBelow = 2,
		VtChSubPlotLabelLocationTypeCenter = 3,
	}

	/// <summary>
	/// The mouse pointers, numbered as the Windows ActiveX controls number them.
	/// </summary>
	public enum VtMousePointer
	{
		VtMousePointerDefault = 0,
		VtMousePointerArrow = 1,
		VtMousePointerCross = 2,
		VtMousePointerIbeam = 3,
		VtMousePointerIcon = 4,
		VtMousePointerSize = 5,
		VtMousePointerSizeNESW = 6,
		VtMousePointerSizeNS = 7,
		VtMousePointerSizeNWSE = 8,
		VtMousePointerSizeWE = 9,
		VtMousePointerUpArrow = 10,
		VtMousePointerHourglass = 11,
		VtMousePointerNoDrop = 12,
		VtMousePointerArrowHourglass = 13,
		VtMousePointerArrowQuestion = 14,
		VtMousePointerSizeAll = 15,
	}

	/// <summary>
	/// Base of the chart's objects: Changed is raised when a value is set.
	/// </summary>
	public class ChartPart
	{
		public event EventHandler Changed;
		protected void set<T>(ref T field, T value)
		{
			field = value;
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// How the chart plots its series.
	/// </summary>
	public class Plot : ChartPart
	{
		VtAngleUnits angleUnit = VtAngleUnits.VtAngleUnitsDegrees;
		bool autoLayout = true, clockwise = true, dataSeriesInRow = false, uniformAxis = true;
		float barGap = 0.5f, depthToHeightRatio = 1, startingAngle = 90, widthToHeightRatio = 1, xgap = 1, zgap = 1;
		VtProjectionType projection = VtProjectionType.VtProjectionTypePerspective;
		VtSortType sort = VtSortType.VtSortTypeNone;
		VtChSubPlotLabelLocationType subPlotLabelPosition = VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeAbove;

		public VtAngleUnits AngleUnit { get { return angleUnit; } set { set(ref angleUnit, value); } }
		public bool AutoLayout { get { return autoLayout; } set { set(ref autoLayout, value); } }
		/// <summary>
		/// Space between the bars of one category, as a fraction of a bar's width.
		/// </summary>
		public float BarGap { get { return barGap; } set { set(ref barGap, value); } }
		public bool Clockwise { get { return clockwise; } set { set(ref clockwise, value); } }
		/// <summary>
		/// True: each row of the data grid is a series, each column a category.
		/// </summary>
		public bool DataSeriesInRow { get { return dataSeriesInRow; } set { set(ref dataSeriesInRow, value); } }
		public float DepthToHeightRatio { get { return depthToHeightRatio; } set { set(ref depthToHeightRatio, value); } }
		public VtProjectionType Projection { get { return projection; } set { set(ref projection, value); } }
		public VtSortType Sort { get { return sort; } set { set(ref sort, value); } }
		/// <summary>
		/// Where a pie's first slice starts, in AngleUnit, counted from three o'clock towards twelve.
		/// </summary>
		public float StartingAngle { get { return startingAngle; } set { set(ref startingAngle, value); } }
		public VtChSubPlotLabelLocationType SubPlotLabelPosition { get { return subPlotLabelPosition; } set { set(ref subPlotLabelPosition, value); } }
		public bool UniformAxis { get { return uniformAxis; } set { set(ref uniformAxis, value); } }
		public float WidthToHeightRatio { get { return widthToHeightRatio; } set { set(ref widthToHeightRatio, value); } }
		/// <summary>
		/// Space between categories, as a fraction of a bar's width.
		/// </summary>
		public float xGap { get { return xgap; } set { set(ref xgap, value); } }
		public float zGap { get { return zgap; } set { set(ref zgap, value); } }
	}

	/// <summary>
	/// A text of the chart (its title or footnote): the font it is drawn with.
	/// </summary>
	public class TextPart : ChartPart
	{
		stdole.IFontDisp font = null;
		public stdole.IFontDisp Font { get { return font; } set { set(ref font, value); } }
	}
	public class Title : TextPart
	{
	}
	public class Footnote : TextPart
	{
	}

	/// <summary>
	/// The chart's data: RowCount x ColumnCount values, RowLabelCount levels of row labels and
	/// ColumnLabelCount levels of column labels. Rows, columns and label levels count from 1;
	/// new rows and columns are labelled R1.. and C1...
	/// </summary>
	public class DataGrid : ChartPart
	{
		double[,] values = new double[0, 0];
		string[,] rowLabels = new string[1, 0];
		string[,] colLabels = new string[1, 0];

		public short RowCount { get { return (short)values.GetLength(0); } }
		public short ColumnCount { get { return (short)values.GetLength(1); } }
		public short RowLabelCount { get { return (short)rowLabels.GetLength(0); } }
		public short ColumnLabelCount { get { return (short)colLabels.GetLength(0); } }

		/// <summary>
		/// Sets the sizes, keeping the values and labels that stay inside them.
		/// </summary>
		public void SetSize(short rowLabelCount, short columnLabelCount, short rowCount, short columnCount)
		{
			double[,] v = new double[Math.Max((int)rowCount, 0), Math.Max((int)columnCount, 0)];
			for (int r = 0; r < Math.Min(v.GetLength(0), values.GetLength(0)); r++)
				for (int c = 0; c < Math.Min(v.GetLength(1), values.GetLength(1)); c++)
					v[r, c] = values[r, c];
			values = v;
			rowLabels = resize(rowLabels, rowLabelCount, rowCount, "R");
			colLabels = resize(colLabels, columnLabelCount, columnCount, "C");
			set(ref values, values);
		}
		static string[,] resize(string[,] old, int levels, int count, string prefix)
		{
			string[,] l = new string[Math.Max(levels, 0), Math.Max(count, 0)];
			for (int lv = 0; lv < l.GetLength(0); lv++)
				for (int i = 0; i < l.GetLength(1); i++)
					l[lv, i] = lv < old.GetLength(0) && i < old.GetLength(1) ? old[lv, i] : (lv == 0 ? prefix + (i + 1) : "");
			return l;
		}
		public double GetData(short row, short column)
		{
			return values[row - 1, column - 1];
		}
		public void SetData(short row, short column, double value)
		{
			values[row - 1, column - 1] = value;
			set(ref values, values);
		}
		public string get_RowLabel(short row, short labelIndex)
		{
			return rowLabels[labelIndex - 1, row - 1];
		}
		public void set_RowLabel(short row, short labelIndex, string label)
		{
			rowLabels[labelIndex - 1, row - 1] = label;
			set(ref rowLabels, rowLabels);
		}
		public string get_ColumnLabel(short column, short labelIndex)
		{
			return colLabels[labelIndex - 1, column - 1];
		}
		public void set_ColumnLabel(short column, short labelIndex, string label)
		{
			colLabels[labelIndex - 1, column - 1] = label;
			set(ref colLabels, colLabels);
		}
	}
}
