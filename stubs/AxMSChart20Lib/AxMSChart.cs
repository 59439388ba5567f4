// Stand-in for AxMSChart20Lib.AxMSChart, the Windows Forms wrapper of the MS Chart ActiveX
// (MSCHRT20.OCX), which Mono cannot host. A plain control: it keeps what is set on it, draws the data
// it is handed (values, row and column labels, title, footnote, legend) with System.Drawing in the
// plainest form of each chart type (bars, horizontal bars, lines, steps, areas, pies, XY points;
// three-dimensional types drawn flat), and raises the chart's events for clicks on its parts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using MSChart20Lib;

namespace AxMSChart20Lib
{
	public class AxMSChart : Control, ISupportInitialize
	{
		enum Shape { Bar, HBar, Line, Step, Area, Pie, XY }
		enum Part { Chart, Plot, Title, Footnote, Legend, Axis, AxisLabel, Point }
		/// <summary>
		/// A part of the last drawing: its box (or outline), and the axis, series and data point it
		/// shows.
		/// </summary>
		class Hit
		{
			public RectangleF box;
			public GraphicsPath path;
			public Part part;
			public short axis, series, point;
			public Hit(RectangleF box, Part part) { this.box = box; this.part = part; }
		}

		static readonly Color[] palette = { Color.FromArgb(0x33, 0x66, 0xCC), Color.FromArgb(0xDC, 0x39, 0x12),
			Color.FromArgb(0xFF, 0x99, 0x00), Color.FromArgb(0x10, 0x96, 0x18), Color.FromArgb(0x99, 0x00, 0x99),
			Color.FromArgb(0x00, 0x99, 0xC6), Color.FromArgb(0xDD, 0x44, 0x77), Color.FromArgb(0x66, 0xAA, 0x00) };
		static readonly Cursor[] cursors = { Cursors.Default, Cursors.Arrow, Cursors.Cross, Cursors.IBeam, Cursors.Default,
			Cursors.SizeAll, Cursors.SizeNESW, Cursors.SizeNS, Cursors.SizeNWSE, Cursors.SizeWE, Cursors.UpArrow,
			Cursors.WaitCursor, Cursors.No, Cursors.AppStarting, Cursors.Help, Cursors.SizeAll };

		readonly MSChart20Lib.Plot plot = new MSChart20Lib.Plot();
		readonly Title title = new Title();
		readonly Footnote footnote = new Footnote();
		readonly MSChart20Lib.DataGrid grid = new MSChart20Lib.DataGrid();
		readonly Dictionary<short, VtChSeriesType> seriesTypes = new Dictionary<short, VtChSeriesType>();
		readonly List<Hit> hits = new List<Hit>();
		VtChChartType type = VtChChartType.VtChChartType3dBar;
		VtMousePointer pointer = VtMousePointer.VtMousePointerDefault;
		bool stacking, showLegend, hitsValid;
		string titleText = "", footnoteText = "";
		short row = 1, column = 1, rowLabelIndex = 1, columnLabelIndex = 1;

		public AxMSChart()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
			grid.SetSize(1, 1, 3, 1);
			EventHandler h = delegate { changed(); };
			plot.Changed += h;
			title.Changed += h;
			footnote.Changed += h;
			grid.Changed += h;
		}

		/// <summary>
		/// Between BeginInit and EndInit the chart is not drawn.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			SuspendLayout();
		}
		void ISupportInitialize.EndInit()
		{
			ResumeLayout();
			changed();
		}

		#region properties
		/// <summary>
		/// AllowDithering, AllowDynamicRotation, AutoIncrement, DataSource, DrawMode and
		/// TextLengthType are only stored in this stub and change nothing. In MSChart, DataSource
		/// binds the chart to data and AllowDynamicRotation lets the user turn a 3D chart with the
		/// mouse.
		/// </summary>
		public bool AllowDithering { get; set; }
		public bool AllowDynamicRotation { get; set; } = true;
		/// <summary>
		/// False: clicks select no part of the chart and raise no Selected or Activated event.
		/// </summary>
		public bool AllowSelections { get; set; } = true;
		/// <summary>
		/// True: a click on a data point selects its series (SeriesSelected); false: the point.
		/// </summary>
		public bool AllowSeriesSelection { get; set; } = true;
		public bool AutoIncrement { get; set; }
		public object DataSource { get; set; }
		public VtChDrawMode DrawMode { get; set; }
		public VtTextLengthType TextLengthType { get; set; } = VtTextLengthType.VtTextLengthTypeDevice;
		public MSChart20Lib.Plot Plot { get { return plot; } }
		public Title Title { get { return title; } }
		public Footnote Footnote { get { return footnote; } }
		public MSChart20Lib.DataGrid DataGrid { get { return grid; } }
		/// <summary>
		/// Setting it gives every series the chart type's form again.
		/// </summary>
		public VtChChartType chartType
		{
			get { return type; }
			set { type = value; seriesTypes.Clear(); changed(); }
		}
		public bool Chart3d
		{
			get { return type.ToString().StartsWith("VtChChartType3d"); }
		}
		/// <summary>
		/// The type of the series of the current Column; Default while it has the chart type's.
		/// </summary>
		public VtChSeriesType SeriesType
		{
			get
			{
				VtChSeriesType t;
				return seriesTypes.TryGetValue(column, out t) ? t : VtChSeriesType.VtChSeriesTypeDefault;
			}
			set
			{
				if (value < 0)
					seriesTypes.Remove(column);
				else
					seriesTypes[column] = value;
				changed();
			}
		}
		public bool Stacking { get { return stacking; } set { stacking = value; changed(); } }
		public bool ShowLegend { get { return showLegend; } set { showLegend = value; changed(); } }
		public string TitleText { get { return titleText; } set { titleText = value ?? ""; changed(); } }
		public string FootnoteText { get { return footnoteText; } set { footnoteText = value ?? ""; changed(); } }
		public VtMousePointer MousePointer
		{
			get { return pointer; }
			set { pointer = value; Cursor = value >= 0 && (int)value < cursors.Length ? cursors[(int)value] : Cursors.Default; }
		}
		public short RowCount
		{
			get { return grid.RowCount; }
			set { grid.SetSize(grid.RowLabelCount, grid.ColumnLabelCount, value, grid.ColumnCount); }
		}
		public short ColumnCount
		{
			get { return grid.ColumnCount; }
			set { grid.SetSize(grid.RowLabelCount, grid.ColumnLabelCount, grid.RowCount, value); }
		}
		public short RowLabelCount
		{
			get { return grid.RowLabelCount; }
			set { grid.SetSize(value, grid.ColumnLabelCount, grid.RowCount, grid.ColumnCount); }
		}
		public short ColumnLabelCount
		{
			get { return grid.ColumnLabelCount; }
			set { grid.SetSize(grid.RowLabelCount, value, grid.RowCount, grid.ColumnCount); }
		}
		public short Row { get { return row; } set { row = value; } }
		public short Column { get { return column; } set { column = value; } }
		public short RowLabelIndex { get { return rowLabelIndex; } set { rowLabelIndex = value; } }
		public short ColumnLabelIndex { get { return columnLabelIndex; } set { columnLabelIndex = value; } }
		public string RowLabel
		{
			get { return grid.get_RowLabel(row, rowLabelIndex); }
			set { grid.set_RowLabel(row, rowLabelIndex, value); }
		}
		public string ColumnLabel
		{
			get { return grid.get_ColumnLabel(column, columnLabelIndex); }
			set { grid.set_ColumnLabel(column, columnLabelIndex, value); }
		}
		/// <summary>
		/// The value of the current data point (Row, Column).
		/// </summary>
		public string Data
		{
			// Data can only be read in this stub. In MSChart, setting Data also sets the value of
			// the current data point.
			get { return grid.GetData(row, column).ToString(CultureInfo.CurrentCulture); }
		}
		public short ActiveSeriesCount
		{
			get { return (short)seriesCount(); }
		}
		/// <summary>
		/// A table of cells: each row a data row; leading columns whose first cell is text are the
		/// row labels, the nearest to the values being level 1; the other cells are the values. The
		/// column labels start again as C1, C2, ...
		/// </summary>
		public object ChartData
		{
			// ChartData can only be set in this stub. In MSChart, reading it gives the chart's
			// data back as an array.
			set
			{
				object[,] m = (object[,])value;
				int rows = m.GetLength(0), cols = m.GetLength(1), labels = 0;
				while (rows > 0 && labels < cols && m[0, labels] is string)
					labels++;
				grid.SetSize(1, 1, 0, 0);
				grid.SetSize((short)Math.Max(labels, 1), grid.ColumnLabelCount, (short)rows, (short)(cols - labels));
				for (int r = 0; r < rows; r++)
				{
					for (int l = 0; l < labels; l++)
						grid.set_RowLabel((short)(r + 1), (short)(labels - l), Convert.ToString(m[r, l]).Trim());
					for (int c = labels; c < cols; c++)
						grid.SetData((short)(r + 1), (short)(c - labels + 1), toDouble(m[r, c]));
				}
			}
		}
		#endregion

		#region events
		public event EventHandler ClickEvent;
		public event EventHandler DblClick;
		public event EventHandler DonePainting;
		public event _DMSChartEvents_MouseDownEventHandler MouseDownEvent;
		public event _DMSChartEvents_MouseMoveEventHandler MouseMoveEvent;
		public event _DMSChartEvents_MouseUpEventHandler MouseUpEvent;
		public event _DMSChartEvents_KeyDownEventHandler KeyDownEvent;
		public event _DMSChartEvents_KeyUpEventHandler KeyUpEvent;
		public event _DMSChartEvents_AxisActivatedEventHandler AxisActivated;
		public event _DMSChartEvents_AxisSelectedEventHandler AxisSelected;
		public event _DMSChartEvents_AxisLabelActivatedEventHandler AxisLabelActivated;
		public event _DMSChartEvents_AxisLabelSelectedEventHandler AxisLabelSelected;
		public event _DMSChartEvents_AxisTitleActivatedEventHandler AxisTitleActivated;
		public event _DMSChartEvents_AxisTitleSelectedEventHandler AxisTitleSelected;
		public event _DMSChartEvents_ChartActivatedEventHandler ChartActivated;
		public event _DMSChartEvents_ChartSelectedEventHandler ChartSelected;
		public event _DMSChartEvents_FootnoteActivatedEventHandler FootnoteActivated;
		public event _DMSChartEvents_FootnoteSelectedEventHandler FootnoteSelected;
		public event _DMSChartEvents_LegendActivatedEventHandler LegendActivated;
		public event _DMSChartEvents_LegendSelectedEventHandler LegendSelected;
		public event _DMSChartEvents_PlotActivatedEventHandler PlotActivated;
		public event _DMSChartEvents_PlotSelectedEventHandler PlotSelected;
		public event _DMSChartEvents_PointActivatedEventHandler PointActivated;
		public event _DMSChartEvents_PointSelectedEventHandler PointSelected;
		public event _DMSChartEvents_PointLabelActivatedEventHandler PointLabelActivated;
		public event _DMSChartEvents_PointLabelSelectedEventHandler PointLabelSelected;
		public event _DMSChartEvents_SeriesActivatedEventHandler SeriesActivated;
		public event _DMSChartEvents_SeriesSelectedEventHandler SeriesSelected;
		public event _DMSChartEvents_TitleActivatedEventHandler TitleActivated;
		public event _DMSChartEvents_TitleSelectedEventHandler TitleSelected;

		static short buttons(MouseButtons b)
		{
			return (short)(((b & MouseButtons.Left) != 0 ? 1 : 0) | ((b & MouseButtons.Right) != 0 ? 2 : 0) | ((b & MouseButtons.Middle) != 0 ? 4 : 0));
		}
		static short shiftState(KeyEventArgs e)
		{
			return (short)((e.Shift ? 1 : 0) | (e.Control ? 2 : 0) | (e.Alt ? 4 : 0));
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (MouseDownEvent != null)
				MouseDownEvent(this, new _DMSChartEvents_MouseDownEvent(buttons(e.Button), e.X, e.Y));
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (MouseMoveEvent != null)
				MouseMoveEvent(this, new _DMSChartEvents_MouseMoveEvent(buttons(e.Button), e.X, e.Y));
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (MouseUpEvent != null)
				MouseUpEvent(this, new _DMSChartEvents_MouseUpEvent(buttons(e.Button), e.X, e.Y));
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (KeyDownEvent != null)
				KeyDownEvent(this, new _DMSChartEvents_KeyDownEvent((short)e.KeyCode, shiftState(e)));
		}
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			if (KeyUpEvent != null)
				KeyUpEvent(this, new _DMSChartEvents_KeyUpEvent((short)e.KeyCode, shiftState(e)));
		}
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (ClickEvent != null)
				ClickEvent(this, EventArgs.Empty);
			select(e.Location, false);
		}
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (DblClick != null)
				DblClick(this, EventArgs.Empty);
			select(e.Location, true);
		}
		/// <summary>
		/// Raises the Selected (click) or Activated (double click) event of the part at p.
		/// </summary>
		void select(Point p, bool act)
		{
			if (!AllowSelections)
				return;
			Hit h = hitTest(p);
			int f = ((ModifierKeys & Keys.Shift) != 0 ? 4 : 0) | ((ModifierKeys & Keys.Control) != 0 ? 8 : 0);
			switch (h.part)
			{
				case Part.Title:
					if (act) { if (TitleActivated != null) TitleActivated(this, new _DMSChartEvents_TitleActivatedEvent(f)); }
					else if (TitleSelected != null) TitleSelected(this, new _DMSChartEvents_TitleSelectedEvent(f));
					break;
				case Part.Footnote:
					if (act) { if (FootnoteActivated != null) FootnoteActivated(this, new _DMSChartEvents_FootnoteActivatedEvent(f)); }
					else if (FootnoteSelected != null) FootnoteSelected(this, new _DMSChartEvents_FootnoteSelectedEvent(f));
					break;
				case Part.Legend:
					if (act) { if (LegendActivated != null) LegendActivated(this, new _DMSChartEvents_LegendActivatedEvent(f)); }
					else if (LegendSelected != null) LegendSelected(this, new _DMSChartEvents_LegendSelectedEvent(f));
					break;
				case Part.Axis:
					if (act) { if (AxisActivated != null) AxisActivated(this, new _DMSChartEvents_AxisActivatedEvent(h.axis, f)); }
					else if (AxisSelected != null) AxisSelected(this, new _DMSChartEvents_AxisSelectedEvent(h.axis, f));
					break;
				case Part.AxisLabel:
					if (act) { if (AxisLabelActivated != null) AxisLabelActivated(this, new _DMSChartEvents_AxisLabelActivatedEvent(h.axis, f)); }
					else if (AxisLabelSelected != null) AxisLabelSelected(this, new _DMSChartEvents_AxisLabelSelectedEvent(h.axis, f));
					break;
				case Part.Point:
					if (AllowSeriesSelection)
					{
						if (act) { if (SeriesActivated != null) SeriesActivated(this, new _DMSChartEvents_SeriesActivatedEvent(h.series, f)); }
						else if (SeriesSelected != null) SeriesSelected(this, new _DMSChartEvents_SeriesSelectedEvent(h.series, f));
					}
					else if (act) { if (PointActivated != null) PointActivated(this, new _DMSChartEvents_PointActivatedEvent(h.series, h.point, f)); }
					else if (PointSelected != null) PointSelected(this, new _DMSChartEvents_PointSelectedEvent(h.series, h.point, f));
					break;
				case Part.Plot:
					if (act) { if (PlotActivated != null) PlotActivated(this, new _DMSChartEvents_PlotActivatedEvent(f)); }
					else if (PlotSelected != null) PlotSelected(this, new _DMSChartEvents_PlotSelectedEvent(f));
					break;
				default:
					if (act) { if (ChartActivated != null) ChartActivated(this, new _DMSChartEvents_ChartActivatedEvent(f)); }
					else if (ChartSelected != null) ChartSelected(this, new _DMSChartEvents_ChartSelectedEvent(f));
					break;
			}
		}
		#endregion

		#region drawing
		void changed()
		{
			hitsValid = false;
			Invalidate();
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			changed();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			draw(e.Graphics);
			if (DonePainting != null)
				DonePainting(this, EventArgs.Empty);
		}
		Hit hitTest(Point p)
		{
			if (!hitsValid)
			{
				using (Bitmap b = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
				using (Graphics g = Graphics.FromImage(b))
					draw(g);
			}
			for (int i = hits.Count - 1; i >= 0; i--)
			{
				Hit h = hits[i];
				if (h.path != null ? h.path.IsVisible(p) : h.box.Contains(p))
					return h;
			}
			return new Hit(RectangleF.Empty, Part.Chart);
		}
		static double toDouble(object v)
		{
			try
			{
				return Convert.ToDouble(v, CultureInfo.CurrentCulture);
			}
			catch
			{
				return 0;
			}
		}
		static Shape shapeOf(string name)
		{
			if (name.Contains("Horizontal") || name.Contains("Gantt")) return Shape.HBar;
			if (name.Contains("Pie") || name.Contains("Doughnut")) return Shape.Pie;
			if (name.Contains("XY") || name.Contains("Bubble") || name.Contains("Scatter")) return Shape.XY;
			if (name.Contains("Area")) return Shape.Area;
			if (name.Contains("Step")) return Shape.Step;
			if (name.Contains("Bar") || name.Contains("Combination")) return Shape.Bar;
			return Shape.Line;
		}
		Shape seriesShape(int s)
		{
			VtChSeriesType t;
			return seriesTypes.TryGetValue((short)(s + 1), out t) ? shapeOf(t.ToString()) : shapeOf(type.ToString());
		}
		int seriesCount()
		{
			return plot.DataSeriesInRow ? grid.RowCount : grid.ColumnCount;
		}
		int categoryCount()
		{
			return plot.DataSeriesInRow ? grid.ColumnCount : grid.RowCount;
		}
		double value(int s, int c)
		{
			return plot.DataSeriesInRow ? grid.GetData((short)(s + 1), (short)(c + 1)) : grid.GetData((short)(c + 1), (short)(s + 1));
		}
		string seriesName(int s)
		{
			return plot.DataSeriesInRow ? (grid.RowLabelCount > 0 ? grid.get_RowLabel((short)(s + 1), 1) : "")
				: (grid.ColumnLabelCount > 0 ? grid.get_ColumnLabel((short)(s + 1), 1) : "");
		}
		string categoryName(int c)
		{
			return plot.DataSeriesInRow ? (grid.ColumnLabelCount > 0 ? grid.get_ColumnLabel((short)(c + 1), 1) : "")
				: (grid.RowLabelCount > 0 ? grid.get_RowLabel((short)(c + 1), 1) : "");
		}
		Font fontOf(TextPart p)
		{
			stdole.StdFontClass f = p.Font as stdole.StdFontClass;
			if (f != null)
				return f.ToFont();
			return p is Title ? new Font(Font.FontFamily, Font.Size * 1.5f, FontStyle.Bold) : new Font(Font, Font.Style);
		}
		void add(RectangleF box, Part part, int axis, int series, int point)
		{
			Hit h = new Hit(box, part);
			h.axis = (short)axis;
			h.series = (short)series;
			h.point = (short)point;
			hits.Add(h);
		}
		void draw(Graphics g)
		{
			foreach (Hit h in hits)
				if (h.path != null)
					h.path.Dispose();
			hits.Clear();
			g.Clear(BackColor);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			RectangleF r = new RectangleF(4, 4, Math.Max(Width - 8, 1), Math.Max(Height - 8, 1));
			if (titleText.Length > 0)
				r = text(g, titleText, title, r, true, Part.Title);
			if (footnoteText.Length > 0)
				r = text(g, footnoteText, footnote, r, false, Part.Footnote);
			int n = seriesCount(), cats = categoryCount();
			if (showLegend && n > 0)
				r = legend(g, r, n);
			Shape sh = shapeOf(type.ToString());
			if (n > 0 && cats > 0 && r.Width > 8 && r.Height > 8)
			{
				if (sh == Shape.Pie)
					pies(g, r, n, cats);
				else if (sh == Shape.XY)
					xy(g, r, n, cats);
				else
					axes(g, r, n, cats, sh == Shape.HBar);
			}
			hitsValid = true;
		}
		RectangleF text(Graphics g, string s, TextPart p, RectangleF r, bool top, Part part)
		{
			using (Font f = fontOf(p))
			using (StringFormat sf = new StringFormat())
			{
				SizeF sz = g.MeasureString(s, f, (int)r.Width);
				RectangleF t = new RectangleF(r.Left, top ? r.Top : r.Bottom - sz.Height, r.Width, sz.Height);
				sf.Alignment = StringAlignment.Center;
				g.DrawString(s, f, Brushes.Black, t, sf);
				add(t, part, 0, 0, 0);
				return new RectangleF(r.Left, top ? t.Bottom + 4 : r.Top, r.Width, Math.Max(r.Height - sz.Height - 4, 0));
			}
		}
		RectangleF legend(Graphics g, RectangleF r, int n)
		{
			float w = 0, lh = Font.GetHeight(g) + 2;
			for (int s = 0; s < n; s++)
				w = Math.Max(w, g.MeasureString(seriesName(s), Font).Width);
			RectangleF l = new RectangleF(r.Right - w - 20, r.Top + Math.Max((r.Height - n * lh) / 2, 0), w + 20, n * lh);
			for (int s = 0; s < n; s++)
			{
				using (Brush b = new SolidBrush(palette[s % palette.Length]))
					g.FillRectangle(b, l.Left + 3, l.Top + s * lh + 3, 10, lh - 6);
				g.DrawString(seriesName(s), Font, Brushes.Black, l.Left + 16, l.Top + s * lh);
			}
			g.DrawRectangle(Pens.Gray, l.X, l.Y, l.Width, l.Height);
			add(l, Part.Legend, 0, 0, 0);
			return new RectangleF(r.Left, r.Top, Math.Max(r.Width - l.Width - 6, 0), r.Height);
		}
		/// <summary>
		/// A range from lo to hi, both multiples of step, holding min and max in about five steps.
		/// </summary>
		static void range(double min, double max, out double lo, out double hi, out double step)
		{
			if (max <= min)
				max = min + 1;
			double raw = (max - min) / 5, p = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / p;
			step = (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * p;
			lo = Math.Floor(min / step) * step;
			hi = Math.Ceiling(max / step) * step;
		}
		static string num(double v)
		{
			return v.ToString("G6", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Grid lines and value labels from lo to hi, along the bottom (alongX) or the left of p.
		/// </summary>
		void ticks(Graphics g, RectangleF p, double lo, double hi, double step, bool alongX, int axis)
		{
			for (double v = lo; v <= hi + step / 2; v += step)
			{
				float t = (float)((v - lo) / (hi - lo));
				string s = num(v);
				SizeF sz = g.MeasureString(s, Font);
				RectangleF lb;
				if (alongX)
				{
					float x = p.Left + t * p.Width;
					g.DrawLine(Pens.Gainsboro, x, p.Top, x, p.Bottom);
					lb = new RectangleF(x - sz.Width / 2, p.Bottom + 2, sz.Width, sz.Height);
				}
				else
				{
					float y = p.Bottom - t * p.Height;
					g.DrawLine(Pens.Gainsboro, p.Left, y, p.Right, y);
					lb = new RectangleF(p.Left - sz.Width - 2, y - sz.Height / 2, sz.Width, sz.Height);
				}
				g.DrawString(s, Font, Brushes.Black, lb.Location);
				add(lb, Part.AxisLabel, axis, 0, 0);
			}
		}
		/// <summary>
		/// The axis lines at the bottom and the left of p: the bottom one is axis bottomAxis, the left one
		/// the other.
		/// </summary>
		void axisLines(Graphics g, RectangleF p, int bottomAxis)
		{
			g.DrawLine(Pens.Black, p.Left, p.Bottom, p.Right, p.Bottom);
			g.DrawLine(Pens.Black, p.Left, p.Top, p.Left, p.Bottom);
			add(new RectangleF(p.Left, p.Bottom - 3, p.Width, 6), Part.Axis, bottomAxis, 0, 0);
			add(new RectangleF(p.Left - 3, p.Top, 6, p.Height), Part.Axis, 1 - bottomAxis, 0, 0);
		}
		/// <summary>
		/// Bars, lines, steps and areas over the categories, with a value axis; horizontal puts the
		/// categories down the left side.
		/// </summary>
		void axes(Graphics g, RectangleF r, int n, int cats, bool horizontal)
		{
			double min = 0, max = 0;
			for (int c = 0; c < cats; c++)
			{
				double pos = 0, neg = 0;
				for (int s = 0; s < n; s++)
				{
					double v = value(s, c);
					if (stacking) { if (v >= 0) pos += v; else neg += v; }
					else { pos = Math.Max(pos, v); neg = Math.Min(neg, v); }
				}
				max = Math.Max(max, pos);
				min = Math.Min(min, neg);
			}
			double lo, hi, step;
			range(min, max, out lo, out hi, out step);
			float lh = Font.GetHeight(g), labelW = Math.Max(g.MeasureString(num(lo), Font).Width, g.MeasureString(num(hi), Font).Width);
			if (horizontal)
				for (int c = 0; c < cats; c++)
					labelW = Math.Max(labelW, g.MeasureString(categoryName(c), Font).Width);
			RectangleF p = new RectangleF(r.Left + labelW + 6, r.Top + lh / 2, Math.Max(r.Width - labelW - 6 - lh, 1), Math.Max(r.Height - lh * 2, 1));
			add(p, Part.Plot, 0, 0, 0);
			ticks(g, p, lo, hi, step, horizontal, 1);
			float band = 1f / cats;
			for (int c = 0; c < cats; c++)
			{
				string s = categoryName(c);
				SizeF sz = g.MeasureString(s, Font);
				RectangleF lb = horizontal ? new RectangleF(p.Left - sz.Width - 2, p.Top + (c + 0.5f) * band * p.Height - sz.Height / 2, sz.Width, sz.Height)
					: new RectangleF(p.Left + (c + 0.5f) * band * p.Width - sz.Width / 2, p.Bottom + 2, sz.Width, sz.Height);
				g.DrawString(s, Font, Brushes.Black, lb.Location);
				add(lb, Part.AxisLabel, 0, 0, 0);
			}
			axisLines(g, p, horizontal ? 1 : 0);
			// where category position u (0..1) and value v lie
			Func<float, double, PointF> at = delegate(float u, double v)
			{
				float t = (float)((v - lo) / (hi - lo));
				return horizontal ? new PointF(p.Left + t * p.Width, p.Top + u * p.Height) : new PointF(p.Left + u * p.Width, p.Bottom - t * p.Height);
			};
			int bars = 0;
			for (int s = 0; s < n; s++)
				if (isBar(seriesShape(s)))
					bars++;
			float bw = stacking ? band / (1 + plot.xGap) : band / Math.Max(bars + plot.BarGap * (bars - 1) + plot.xGap, 0.01f);
			double[] pos0 = new double[cats], neg0 = new double[cats];
			int bi = 0;
			for (int s = 0; s < n; s++)
			{
				Shape sh = seriesShape(s);
				Color col = palette[s % palette.Length];
				PointF[] line = new PointF[cats], under = new PointF[cats];
				for (int c = 0; c < cats; c++)
				{
					double v = value(s, c), b = 0;
					if (stacking)
					{
						b = v >= 0 ? pos0[c] : neg0[c];
						if (v >= 0) pos0[c] += v; else neg0[c] += v;
					}
					if (isBar(sh))
					{
						float u = c * band + plot.xGap * bw / 2 + (stacking ? 0 : bi * bw * (1 + plot.BarGap));
						PointF a = at(u, b), z = at(u + bw, b + v);
						RectangleF box = RectangleF.FromLTRB(Math.Min(a.X, z.X), Math.Min(a.Y, z.Y), Math.Max(a.X, z.X), Math.Max(a.Y, z.Y));
						using (Brush br = new SolidBrush(col))
							g.FillRectangle(br, box);
						add(box, Part.Point, 0, s + 1, c + 1);
					}
					else
					{
						line[c] = at((c + 0.5f) * band, b + v);
						under[c] = at((c + 0.5f) * band, b);
					}
				}
				if (isBar(sh))
				{
					bi++;
					continue;
				}
				PointF[] pts = line;
				if (sh == Shape.Step)
				{
					pts = new PointF[cats * 2];
					for (int c = 0; c < cats; c++)
					{
						pts[2 * c] = horizontal ? new PointF(line[c].X, p.Top + c * band * p.Height) : new PointF(p.Left + c * band * p.Width, line[c].Y);
						pts[2 * c + 1] = horizontal ? new PointF(line[c].X, p.Top + (c + 1) * band * p.Height) : new PointF(p.Left + (c + 1) * band * p.Width, line[c].Y);
					}
				}
				if (sh == Shape.Area && cats > 1)
				{
					PointF[] poly = new PointF[cats * 2];
					for (int c = 0; c < cats; c++)
					{
						poly[c] = line[c];
						poly[cats * 2 - 1 - c] = under[c];
					}
					using (Brush br = new SolidBrush(Color.FromArgb(160, col)))
						g.FillPolygon(br, poly);
				}
				using (Pen pen = new Pen(col, 2))
					if (pts.Length > 1)
						g.DrawLines(pen, pts);
				markers(g, line, col, s);
			}
		}
		static bool isBar(Shape sh)
		{
			return sh == Shape.Bar || sh == Shape.HBar || sh == Shape.Pie || sh == Shape.XY;
		}
		void markers(Graphics g, PointF[] pts, Color col, int s)
		{
			using (Brush br = new SolidBrush(col))
				for (int c = 0; c < pts.Length; c++)
				{
					RectangleF m = new RectangleF(pts[c].X - 4, pts[c].Y - 4, 8, 8);
					g.FillRectangle(br, m);
					add(m, Part.Point, 0, s + 1, c + 1);
				}
		}
		/// <summary>
		/// One pie for each category, a slice for each series, from Plot's StartingAngle, in its
		/// Clockwise direction and Sort order, the category's label where SubPlotLabelPosition says.
		/// </summary>
		void pies(Graphics g, RectangleF r, int n, int cats)
		{
			add(r, Part.Plot, 0, 0, 0);
			float lh = Font.GetHeight(g), cw = r.Width / cats;
			VtChSubPlotLabelLocationType lp = plot.SubPlotLabelPosition;
			bool above = lp == VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeAbove, below = lp == VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeBelow;
			double a0 = plot.StartingAngle;
			if (plot.AngleUnit == VtAngleUnits.VtAngleUnitsRadians) a0 = a0 * 180 / Math.PI;
			else if (plot.AngleUnit == VtAngleUnits.VtAngleUnitsGrads) a0 = a0 * 0.9;
			for (int c = 0; c < cats; c++)
			{
				float d = Math.Max(Math.Min(cw, r.Height - (above || below ? lh : 0)) - 8, 1);
				RectangleF pie = new RectangleF(r.Left + c * cw + (cw - d) / 2, r.Top + (above ? lh : 0) + (r.Height - (above || below ? lh : 0) - d) / 2, d, d);
				List<int> order = new List<int>();
				double total = 0;
				for (int s = 0; s < n; s++)
				{
					order.Add(s);
					total += Math.Abs(value(s, c));
				}
				if (plot.Sort != VtSortType.VtSortTypeNone)
				{
					int dir = plot.Sort == VtSortType.VtSortTypeAscending ? 1 : -1;
					order.Sort(delegate(int x, int y) { return dir * Math.Abs(value(x, c)).CompareTo(Math.Abs(value(y, c))); });
				}
				float angle = (float)-a0;
				foreach (int s in order)
				{
					float sweep = total == 0 ? 0 : (float)(360 * Math.Abs(value(s, c)) / total) * (plot.Clockwise ? 1 : -1);
					if (sweep == 0)
						continue;
					Hit h = new Hit(pie, Part.Point);
					h.path = new GraphicsPath();
					h.path.AddPie(pie.X, pie.Y, pie.Width, pie.Height, angle, sweep);
					h.series = (short)(s + 1);
					h.point = (short)(c + 1);
					using (Brush br = new SolidBrush(palette[s % palette.Length]))
						g.FillPath(br, h.path);
					g.DrawPath(Pens.White, h.path);
					hits.Add(h);
					angle += sweep;
				}
				if (above || below || lp == VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeCenter)
				{
					string s = categoryName(c);
					SizeF sz = g.MeasureString(s, Font);
					float y = above ? pie.Top - lh : below ? pie.Bottom : pie.Top + (d - sz.Height) / 2;
					g.DrawString(s, Font, Brushes.Black, pie.Left + (d - sz.Width) / 2, y);
				}
			}
		}
		/// <summary>
		/// Points of series pairs: the first of each pair gives x, the second y; a single series is
		/// drawn against the category number.
		/// </summary>
		void xy(Graphics g, RectangleF r, int n, int cats)
		{
			int pairs = n == 1 ? 1 : n / 2;
			Func<int, int, double> X = delegate(int k, int c) { return n == 1 ? c + 1 : value(2 * k, c); };
			Func<int, int, double> Y = delegate(int k, int c) { return n == 1 ? value(0, c) : value(2 * k + 1, c); };
			double xmin = double.MaxValue, xmax = double.MinValue, ymin = double.MaxValue, ymax = double.MinValue;
			for (int k = 0; k < pairs; k++)
				for (int c = 0; c < cats; c++)
				{
					xmin = Math.Min(xmin, X(k, c)); xmax = Math.Max(xmax, X(k, c));
					ymin = Math.Min(ymin, Y(k, c)); ymax = Math.Max(ymax, Y(k, c));
				}
			double xlo, xhi, xs, ylo, yhi, ys;
			range(xmin, xmax, out xlo, out xhi, out xs);
			range(ymin, ymax, out ylo, out yhi, out ys);
			float lh = Font.GetHeight(g), labelW = Math.Max(g.MeasureString(num(ylo), Font).Width, g.MeasureString(num(yhi), Font).Width);
			RectangleF p = new RectangleF(r.Left + labelW + 6, r.Top + lh / 2, Math.Max(r.Width - labelW - 6 - lh, 1), Math.Max(r.Height - lh * 2, 1));
			add(p, Part.Plot, 0, 0, 0);
			ticks(g, p, xlo, xhi, xs, true, 0);
			ticks(g, p, ylo, yhi, ys, false, 1);
			axisLines(g, p, 0);
			for (int k = 0; k < pairs; k++)
			{
				PointF[] pts = new PointF[cats];
				for (int c = 0; c < cats; c++)
					pts[c] = new PointF(p.Left + (float)((X(k, c) - xlo) / (xhi - xlo)) * p.Width, p.Bottom - (float)((Y(k, c) - ylo) / (yhi - ylo)) * p.Height);
				int sy = n == 1 ? 0 : 2 * k + 1;
				markers(g, pts, palette[sy % palette.Length], sy);
			}
		}
		#endregion
	}
}
