using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyvoLix;
using EPChart;
using ValroRel;
using VBDialogs;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The Chart performer on a page the EP program runs, on the stand-in of the MS Chart control:
	/// its data source, the settings that change the drawing, and the events of clicks on its
	/// parts running their tasks.
	/// </summary>
	[Collection("clsAppGlobals")]
	public class EPChartTests : ProgramTest
	{
		const int C_ChartType = 13, C_DataSource = 14, C_CurrentValue = 15, C_FootText = 18, C_Plot = 20, C_ColumnCount = 21,
			C_ColumnLabel = 22, C_ColumnLabelLevel = 23, C_Column = 25, C_SeriesType = 26, C_Row = 27, C_RowCount = 28,
			C_RowLabel = 29, C_ShowLegend = 32, C_TitleFont = 36, C_Title = 37, C_EventRow = 47, C_EventSeries = 48;
		const int M_AssignActions = 1, M_Stacking = 2;
		const int W_Filename = 1, W_Text = 4, W_Flush = 5;

		public EPChartTests()
			: base(typeof(Chart), typeof(TextFileWriter))
		{
		}
		/// <summary>
		/// No error was shown in the program's status bar.
		/// </summary>
		public override void Dispose()
		{
			string error = Status;
			base.Dispose();
			Assert.Equal("", error);
		}

		/// <summary>
		/// The chart of a new page being run, filling the page; with events, the page is first
		/// designed with a writer, and each event is given the task of writing its ID to the log.
		/// </summary>
		Chart OnPage(params int[] events)
		{
			EPForm page = NewPage();
			Chart c = (Chart)Put(typeof(Chart));
			if (events.Length > 0)
			{
				IPerformer w = Writer();
				foreach (int id in events)
					NewAction(page, w, "SetText", id.ToString());
				NewAction(page, w, "WriteLine");
				for (int i = 0; i < events.Length; i++)
					Assign(c, events[i], i, events.Length);
			}
			return Running(page, c);
		}
		/// <summary>
		/// Page > Run: the chart of the run page.
		/// </summary>
		Chart Running(EPForm page, Chart c)
		{
			EPForm run = f.RunPage(((Iepid)page).ID);
			run.ClientSize = new Size(400, 300);
			c = (Chart)run.FindComponentByID(c.ID);
			c.Dock = DockStyle.Fill;
			return c;
		}
		/// <summary>
		/// A writer of the log on the page being designed, writing each line at once.
		/// </summary>
		IPerformer Writer()
		{
			IPerformer w = Put(typeof(TextFileWriter));
			w.setProperty(W_Filename, null, log);
			w.setProperty(W_Flush, null, true);
			return w;
		}
		string log
		{
			get { return Path.Combine(dir, "fired.txt"); }
		}
		/// <summary>
		/// The IDs of the events whose tasks ran, in order.
		/// </summary>
		List<int> Fired()
		{
			List<int> ids = new List<int>();
			if (File.Exists(log))
			{
				using (StreamReader r = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					for (string l = r.ReadLine(); l != null; l = r.ReadLine())
						ids.Add(int.Parse(l));
				}
			}
			return ids;
		}
		/// <summary>
		/// Double-click on an event in the property window, ticking the actions at the given
		/// places of the list: they become the event's task, in the list's order.
		/// </summary>
		static void Assign(IPerformer p, int eventID, params int[] places)
		{
			clsEPDesignTools.showPerformer(p);
			clsEventWnd events = Child<clsEventWnd>(clsEPDesignTools.frmProperty);
			events.SelectedItem = p.getEventByID(eventID);
			OnDialog<dlgActions>(d =>
			{
				foreach (int i in places)
					Child<TreeView>(d).Nodes[0].Nodes[i].Checked = true;
				((Button)d.AcceptButton).PerformClick();
			});
			events.SelectTask();
		}
		ChartDSFile FileSource(string text, short columnLabelLevels, short rowLabelLevels)
		{
			string f = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".csv");
			File.WriteAllText(f, text);
			clsPropFile q = new clsPropFile();
			q.setProperty(f);
			ChartDSFile ds = new ChartDSFile();
			ds.SetQuery(q);
			ds.SetColumnLabelLevelCount(columnLabelLevels);
			ds.RowLabelLevelCount = rowLabelLevels;
			return ds;
		}
		static object Cell(Chart c, int row, int column)
		{
			c.setProperty(C_Row, null, (short)row);
			c.setProperty(C_Column, null, (short)column);
			return c.getProperty(C_CurrentValue, null);
		}
		static string RowLabel(Chart c, int row)
		{
			c.setProperty(C_Row, null, (short)row);
			return (string)c.getProperty(C_RowLabel, null);
		}
		static string ColumnLabel(Chart c, int column, int level)
		{
			c.setProperty(C_Column, null, (short)column);
			c.setProperty(C_ColumnLabelLevel, null, (short)level);
			return (string)c.getProperty(C_ColumnLabel, null);
		}
		static Bitmap Snap(Chart c)
		{
			Control ax = c.Controls[0];
			Bitmap b = new Bitmap(ax.Width, ax.Height);
			ax.DrawToBitmap(b, new Rectangle(0, 0, ax.Width, ax.Height));
			return b;
		}
		static bool Same(Bitmap a, Bitmap b)
		{
			for (int x = 0; x < a.Width; x += 2)
				for (int y = 0; y < a.Height; y += 2)
					if (a.GetPixel(x, y) != b.GetPixel(x, y))
						return false;
			return true;
		}
		/// <summary>
		/// A click of the user at p on the chart control.
		/// </summary>
		static void Click(Chart c, Point p)
		{
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
			foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
				typeof(Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c.Controls[0], new object[] { e });
		}

		[Fact]
		public void FileDataIsShownWithItsRowAndColumnLabels()
		{
			Chart c = OnPage();
			c.setProperty(C_DataSource, null, FileSource("Region,Q1,Q2,Q3\n,East,West\nNorth,10,20,30\nSouth,15,5,25\n", 2, 1));
			Assert.Equal(2, clsProperty.ToInt(c.getProperty(C_RowCount, null)));
			Assert.Equal(3, clsProperty.ToInt(c.getProperty(C_ColumnCount, null)));
			Assert.Equal("South", RowLabel(c, 2));
			Assert.Equal("Q3", ColumnLabel(c, 3, 1));
			Assert.Equal("West", ColumnLabel(c, 2, 2));
			// the short second header row leaves the third column's label empty
			Assert.Equal("", ColumnLabel(c, 3, 2));
			Assert.Equal("5", Cell(c, 2, 2));
		}

		[Fact]
		public void TableDataIsShownAndFollowsTheTablesRequery()
		{
			string file = Path.Combine(dir, "t.csv");
			File.WriteAllText(file, "Name,Apples,Pears\nAnn,3,4\nBob,5,6\n");
			EPForm page = NewPage();
			IPerformer t = Put(typeof(EPTable));
			Chart c = (Chart)Put(typeof(Chart));
			DataSourceTextFile src = new DataSourceTextFile();
			src.FileName = file;
			t.setProperty(EPTable.ID_DataSource, null, src);
			// the data source's dialog: Data Table, the table picked, its labels as they are
			OnDialog<dlgPropSelect>(d => Pick(d, t.InstanceName));
			OnDialog<dlgPropChartLabels>(d => ((Button)d.AcceptButton).PerformClick());
			PropertyDialog<dlgPropChartDS>(c, C_DataSource, d =>
			{
				ListBox types = Child<ListBox>(d);
				types.SelectedIndex = types.FindStringExact("Data Table");
				((Button)d.AcceptButton).PerformClick();
			});
			c = Running(page, c);
			t = f.GetPage(((Iepid)page).ID).FindComponentByID(t.ID);
			ValroRelTests.Run(t, 1);
			Assert.Equal("Pears", ColumnLabel(c, 2, 1));
			Assert.Equal("Bob", RowLabel(c, 2));
			Assert.Equal("6", Cell(c, 2, 2));
			File.WriteAllText(file, "Name,Apples,Pears\nAnn,3,4\nBob,5,6\nCy,7,8\n");
			ValroRelTests.Run(t, 1);
			Assert.Equal(3, clsProperty.ToInt(c.getProperty(C_RowCount, null)));
		}

		[Fact]
		public void SettingsChangeTheDrawing()
		{
			Chart c = OnPage();
			c.setProperty(C_DataSource, null, FileSource("x,A,B\nr1,1,2\nr2,3,4\n", 1, 1));
			Bitmap last = Snap(c);
			Action<Action> changes = delegate (Action change)
			{
				change();
				Bitmap b = Snap(c);
				Assert.False(Same(last, b));
				last = b;
			};
			changes(delegate { c.setProperty(C_ChartType, null, MSChart20Lib.VtChChartType.VtChChartType2dLine); });
			changes(delegate { ValroRelTests.Run(c, M_Stacking, true); });
			changes(delegate { c.setProperty(C_Column, null, (short)2); c.setProperty(C_SeriesType, null, MSChart20Lib.VtChSeriesType.VtChSeriesType2dBar); });
			changes(delegate { c.setProperty(C_ShowLegend, null, false); });
			changes(delegate { c.setProperty(C_Title, null, "Fruit"); });
			changes(delegate { ChartFont f = new ChartFont(); f.Size = 20; c.setProperty(C_TitleFont, null, f); });
			changes(delegate { c.setProperty(C_FootText, null, "per day"); });
			changes(delegate { Plot p = new Plot(); p.DataSeriesInRow = true; c.setProperty(C_Plot, null, p); });
		}

		[Fact]
		public void ClicksOnSeriesPointsAndTitleFireTheirEvents()
		{
			Chart c = OnPage(114, 125, 127, 129);
			c.setProperty(C_DataSource, null, FileSource("x,A,B\nr1,1,2\nr2,3,4\n", 1, 1));
			c.setProperty(C_ChartType, null, MSChart20Lib.VtChChartType.VtChChartType2dBar);
			c.setProperty(C_Title, null, "Fruit");
			// the highest bar is the second series' (B) in the second row; the legend on the right
			// shows the same colour
			Bitmap b = Snap(c);
			int red = Color.FromArgb(0xDC, 0x39, 0x12).ToArgb();
			Point bar = Point.Empty, legend = Point.Empty;
			for (int y = 0; y < b.Height; y++)
				for (int x = 0; x < b.Width; x++)
					if (b.GetPixel(x, y).ToArgb() == red)
					{
						if (bar.IsEmpty)
							bar = new Point(x, y + 4);
						if (x > legend.X)
							legend = new Point(x, y);
					}
			Click(c, bar);
			Click(c, legend);
			Assert.Equal(new List<int> { 125, 114 }, Fired());
			Assert.Equal(2, clsProperty.ToInt(c.getProperty(C_EventSeries, null)));
			c.setProperty(11, null, false);
			Click(c, bar);
			Click(c, new Point(b.Width / 2, 10));
			Assert.Equal(new List<int> { 125, 114, 129, 127 }, Fired());
			Assert.Equal(2, clsProperty.ToInt(c.getProperty(C_EventRow, null)));
		}

		[Fact]
		public void AssignActionsGivesClickTheActionPickedAtRunTime()
		{
			EPForm page = NewPage();
			Chart c = (Chart)Put(typeof(Chart));
			IPerformer w = Writer();
			w.setProperty(W_Text, null, "100");
			NewAction(page, w, "WriteLine");
			// the event is fixed (Click)
			NewAction(page, c, "AssignActions", null, "Text File Writer1.WriteLine");
			c = Running(page, c);
			Click(c, new Point(5, 5));
			Assert.Empty(Fired());
			RunAction("Chart1.AssignActions");
			Click(c, new Point(5, 5));
			Assert.Equal(new List<int> { 100 }, Fired());
		}

		[Fact]
		public void FileRowsTakeTheirLabelsAndZeroForMissingOrTextValues()
		{
			ChartDSFile ds = FileSource("a,b,c,d\nx;y,1,,oops\nz\n", 1, 2);
			object[,] m = ds.GetData();
			Assert.Equal(2, m.GetLength(0));
			Assert.Equal(new object[] { "x;y", "1", 0.0, 0.0 }, new object[] { m[0, 0], m[0, 1], m[0, 2], m[0, 3] });
			Assert.Equal(new object[] { "z", "", 0.0, 0.0 }, new object[] { m[1, 0], m[1, 1], m[1, 2], m[1, 3] });
			Assert.Equal(new object[,] { { "c", "d" } }, ds.GetColumnLabels());
			// no header level or no value column: no data
			ds.SetColumnLabelLevelCount(0);
			Assert.Null(ds.GetData());
			ds.SetColumnLabelLevelCount(1);
			ds.RowLabelLevelCount = 4;
			Assert.Null(ds.GetData());
		}
	}
}
