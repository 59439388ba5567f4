using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyvoLix;
using EPChart;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The Chart performer on a page in run mode, on the stand-in of the MS Chart control: its data
	/// source, the settings that change the drawing, and the events of clicks on its parts.
	/// </summary>
	[Collection("clsAppGlobals")]
	public class EPChartTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "epchart-" + Guid.NewGuid().ToString("N"));
		readonly Form page = new Form();
		readonly List<int> fired = new List<int>();
		readonly List<string> errors = new List<string>();
		readonly fnExecuteTask runner = clsTask.OnExecuteTask;

		const int C_ChartType = 13, C_DataSource = 14, C_CurrentValue = 15, C_FootText = 18, C_Plot = 20, C_ColumnCount = 21,
			C_ColumnLabel = 22, C_ColumnLabelLevel = 23, C_Column = 25, C_SeriesType = 26, C_Row = 27, C_RowCount = 28,
			C_RowLabel = 29, C_ShowLegend = 32, C_TitleFont = 36, C_Title = 37, C_EventRow = 47, C_EventSeries = 48;
		const int M_Stacking = 2;

		public EPChartTests()
		{
			Directory.CreateDirectory(dir);
			clsAppGlobals.RunMode = true;
			clsTask.OnExecuteTask = delegate (clsTask t, object s, EPSTDEventArgs e, int id) { fired.Add(id); };
			clsAppGlobals.OnNotifyInfo = delegate (object s, string info, string msg) { errors.Add(msg); };
		}
		public void Dispose()
		{
			clsTask.OnExecuteTask = runner;
			clsAppGlobals.OnNotifyInfo = null;
			Assert.Empty(errors);
			clsAppGlobals.RequestFindPerformer = null;
			page.Dispose();
			Directory.Delete(dir, true);
		}

		Chart OnPage()
		{
			Chart c = new Chart();
			page.ClientSize = new Size(400, 300);
			c.Dock = DockStyle.Fill;
			page.Controls.Add(c);
			page.Show();
			c.setDefault();
			return c;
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
		void Assign(Chart c, params int[] ids)
		{
			foreach (int id in ids)
				c.getEventByID(id).getBaseEvent().setTask(new clsTask());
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
			string f = Path.Combine(dir, "t.csv");
			File.WriteAllText(f, "Name,Apples,Pears\nAnn,3,4\nBob,5,6\n");
			EPTable t = new EPTable();
			DataSourceTextFile src = new DataSourceTextFile();
			src.FileName = f;
			t.setProperty(EPTable.ID_DataSource, null, src);
			ValroRelTests.Run(t, 1);
			clsAppGlobals.RequestFindPerformer = delegate (int pg, int id, bool create, bool show) { return t; };
			ChartDSGrid ds = new ChartDSGrid();
			ds.SetQuery(new clsPerformer());
			Chart c = new Chart();
			c.setProperty(C_DataSource, null, ds);
			c.OnDeserialize();
			Assert.Equal("Pears", ColumnLabel(c, 2, 1));
			Assert.Equal("Bob", RowLabel(c, 2));
			Assert.Equal("6", Cell(c, 2, 2));
			File.WriteAllText(f, "Name,Apples,Pears\nAnn,3,4\nBob,5,6\nCy,7,8\n");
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
			Chart c = OnPage();
			c.setProperty(C_DataSource, null, FileSource("x,A,B\nr1,1,2\nr2,3,4\n", 1, 1));
			c.setProperty(C_ChartType, null, MSChart20Lib.VtChChartType.VtChChartType2dBar);
			c.setProperty(C_Title, null, "Fruit");
			Assign(c, 114, 125, 127, 129);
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
			Assert.Equal(new List<int> { 125, 114 }, fired);
			Assert.Equal(2, clsProperty.ToInt(c.getProperty(C_EventSeries, null)));
			c.setProperty(11, null, false);
			Click(c, bar);
			Click(c, new Point(b.Width / 2, 10));
			Assert.Equal(new List<int> { 125, 114, 129, 127 }, fired);
			Assert.Equal(2, clsProperty.ToInt(c.getProperty(C_EventRow, null)));
		}

		[Fact]
		public void KeyPressFiresTheEventOfTheKeyAtRunTime()
		{
			Chart c = OnPage();
			Assign(c, 1000 + (int)Keys.A);
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c.Controls[0], new object[] { new KeyEventArgs(Keys.A) });
			Assert.Equal(new List<int> { 1000 + (int)Keys.A }, fired);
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
