// The event-argument classes and handler delegates of AxMSChart's events, with the arguments EPChart
// reads: mouse buttons (1 left, 2 right, 4 middle) and position, key code and shift state (1 Shift,
// 2 Ctrl, 4 Alt), the axis (0 x, 1 y, 2 second y, 3 z), series and data point (from 1), and mouseFlags
// (4 Shift, 8 Ctrl held with the mouse).
namespace AxMSChart20Lib
{
	/// <summary>
	/// Each class here only stores its constructor's arguments in public fields, with no checks on
	/// them. Each delegate that follows a class takes a sender and an instance of that class. Mouse
	/// events hold a button and a position. Key events hold a key code and a shift state. The axis,
	/// chart, point, series and other element events hold mouseFlags, and some also hold an axis, a
	/// series or a data point.
	/// </summary>
	public class _DMSChartEvents_MouseDownEvent
	{
		public short button; public int x; public int y;
		public _DMSChartEvents_MouseDownEvent(short button, int x, int y) { this.button = button; this.x = x; this.y = y; }
	}
	public delegate void _DMSChartEvents_MouseDownEventHandler(object sender, _DMSChartEvents_MouseDownEvent e);
	public class _DMSChartEvents_MouseMoveEvent
	{
		public short button; public int x; public int y;
		public _DMSChartEvents_MouseMoveEvent(short button, int x, int y) { this.button = button; this.x = x; this.y = y; }
	}
	public delegate void _DMSChartEvents_MouseMoveEventHandler(object sender, _DMSChartEvents_MouseMoveEvent e);
	public class _DMSChartEvents_MouseUpEvent
	{
		public short button; public int x; public int y;
		public _DMSChartEvents_MouseUpEvent(short button, int x, int y) { this.button = button; this.x = x; this.y = y; }
	}
	public delegate void _DMSChartEvents_MouseUpEventHandler(object sender, _DMSChartEvents_MouseUpEvent e);
	public class _DMSChartEvents_KeyDownEvent
	{
		public short keyCode; public short shift;
		public _DMSChartEvents_KeyDownEvent(short keyCode, short shift) { this.keyCode = keyCode; this.shift = shift; }
	}
	public delegate void _DMSChartEvents_KeyDownEventHandler(object sender, _DMSChartEvents_KeyDownEvent e);
	public class _DMSChartEvents_KeyUpEvent
	{
		public short keyCode; public short shift;
		public _DMSChartEvents_KeyUpEvent(short keyCode, short shift) { this.keyCode = keyCode; this.shift = shift; }
	}
	public delegate void _DMSChartEvents_KeyUpEventHandler(object sender, _DMSChartEvents_KeyUpEvent e);
	public class _DMSChartEvents_AxisActivatedEvent
	{
		public short axisID; public int mouseFlags;
		public _DMSChartEvents_AxisActivatedEvent(short axisID, int mouseFlags) { this.axisID = axisID; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_AxisActivatedEventHandler(object sender, _DMSChartEvents_AxisActivatedEvent e);
	public class _DMSChartEvents_AxisSelectedEvent
	{
		public short axisID; public int mouseFlags;
		public _DMSChartEvents_AxisSelectedEvent(short axisID, int mouseFlags) { this.axisID = axisID; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_AxisSelectedEventHandler(object sender, _DMSChartEvents_AxisSelectedEvent e);
	public class _DMSChartEvents_AxisLabelActivatedEvent
	{
		public short axisID; public int mouseFlags;
		public _DMSChartEvents_AxisLabelActivatedEvent(short axisID, int mouseFlags) { this.axisID = axisID; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_AxisLabelActivatedEventHandler(object sender, _DMSChartEvents_AxisLabelActivatedEvent e);
	public class _DMSChartEvents_AxisLabelSelectedEvent
	{
		public short axisID; public int mouseFlags;
		public _DMSChartEvents_AxisLabelSelectedEvent(short axisID, int mouseFlags) { this.axisID = axisID; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_AxisLabelSelectedEventHandler(object sender, _DMSChartEvents_AxisLabelSelectedEvent e);
	public class _DMSChartEvents_AxisTitleActivatedEvent
	{
		public short axisID; public int mouseFlags;
		public _DMSChartEvents_AxisTitleActivatedEvent(short axisID, int mouseFlags) { this.axisID = axisID; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_AxisTitleActivatedEventHandler(object sender, _DMSChartEvents_AxisTitleActivatedEvent e);
	public class _DMSChartEvents_AxisTitleSelectedEvent
	{
		public short axisID; public int mouseFlags;
		public _DMSChartEvents_AxisTitleSelectedEvent(short axisID, int mouseFlags) { this.axisID = axisID; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_AxisTitleSelectedEventHandler(object sender, _DMSChartEvents_AxisTitleSelectedEvent e);
	public class _DMSChartEvents_ChartActivatedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_ChartActivatedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_ChartActivatedEventHandler(object sender, _DMSChartEvents_ChartActivatedEvent e);
	public class _DMSChartEvents_ChartSelectedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_ChartSelectedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_ChartSelectedEventHandler(object sender, _DMSChartEvents_ChartSelectedEvent e);
	public class _DMSChartEvents_FootnoteActivatedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_FootnoteActivatedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_FootnoteActivatedEventHandler(object sender, _DMSChartEvents_FootnoteActivatedEvent e);
	public class _DMSChartEvents_FootnoteSelectedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_FootnoteSelectedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_FootnoteSelectedEventHandler(object sender, _DMSChartEvents_FootnoteSelectedEvent e);
	public class _DMSChartEvents_LegendActivatedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_LegendActivatedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_LegendActivatedEventHandler(object sender, _DMSChartEvents_LegendActivatedEvent e);
	public class _DMSChartEvents_LegendSelectedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_LegendSelectedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_LegendSelectedEventHandler(object sender, _DMSChartEvents_LegendSelectedEvent e);
	public class _DMSChartEvents_PlotActivatedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_PlotActivatedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_PlotActivatedEventHandler(object sender, _DMSChartEvents_PlotActivatedEvent e);
	public class _DMSChartEvents_PlotSelectedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_PlotSelectedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_PlotSelectedEventHandler(object sender, _DMSChartEvents_PlotSelectedEvent e);
	public class _DMSChartEvents_TitleActivatedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_TitleActivatedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_TitleActivatedEventHandler(object sender, _DMSChartEvents_TitleActivatedEvent e);
	public class _DMSChartEvents_TitleSelectedEvent
	{
		public int mouseFlags;
		public _DMSChartEvents_TitleSelectedEvent(int mouseFlags) { this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_TitleSelectedEventHandler(object sender, _DMSChartEvents_TitleSelectedEvent e);
	public class _DMSChartEvents_PointActivatedEvent
	{
		public short series; public short dataPoint; public int mouseFlags;
		public _DMSChartEvents_PointActivatedEvent(short series, short dataPoint, int mouseFlags) { this.series = series; this.dataPoint = dataPoint; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_PointActivatedEventHandler(object sender, _DMSChartEvents_PointActivatedEvent e);
	public class _DMSChartEvents_PointSelectedEvent
	{
		public short series; public short dataPoint; public int mouseFlags;
		public _DMSChartEvents_PointSelectedEvent(short series, short dataPoint, int mouseFlags) { this.series = series; this.dataPoint = dataPoint; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_PointSelectedEventHandler(object sender, _DMSChartEvents_PointSelectedEvent e);
	public class _DMSChartEvents_PointLabelActivatedEvent
	{
		public short series; public short dataPoint; public int mouseFlags;
		public _DMSChartEvents_PointLabelActivatedEvent(short series, short dataPoint, int mouseFlags) { this.series = series; this.dataPoint = dataPoint; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_PointLabelActivatedEventHandler(object sender, _DMSChartEvents_PointLabelActivatedEvent e);
	public class _DMSChartEvents_PointLabelSelectedEvent
	{
		public short series; public short dataPoint; public int mouseFlags;
		public _DMSChartEvents_PointLabelSelectedEvent(short series, short dataPoint, int mouseFlags) { this.series = series; this.dataPoint = dataPoint; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_PointLabelSelectedEventHandler(object sender, _DMSChartEvents_PointLabelSelectedEvent e);
	public class _DMSChartEvents_SeriesActivatedEvent
	{
		public short series; public int mouseFlags;
		public _DMSChartEvents_SeriesActivatedEvent(short series, int mouseFlags) { this.series = series; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_SeriesActivatedEventHandler(object sender, _DMSChartEvents_SeriesActivatedEvent e);
	public class _DMSChartEvents_SeriesSelectedEvent
	{
		public short series; public int mouseFlags;
		public _DMSChartEvents_SeriesSelectedEvent(short series, int mouseFlags) { this.series = series; this.mouseFlags = mouseFlags; }
	}
	public delegate void _DMSChartEvents_SeriesSelectedEventHandler(object sender, _DMSChartEvents_SeriesSelectedEvent e);
}
