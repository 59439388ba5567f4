/*
 * Exercises the core at run time by building pages and performers in code, setting their
 * properties by index, calling their methods through ValroRelTests.Run and checking what comes
 * out: the window's size and colours, pixels of a saved bitmap, a page copied through memory,
 * lines a menu action writes to a file, rows copied between SQLite tables, and values picked in
 * dialogs. Several tests end by asserting that the base class's Status is empty; the print call
 * instead expects its message there. The constants name the property and method indexes the tests
 * use, so a renumbering in a performer shows up here as a failing index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyvoLix;
using ValroRel;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The core at run time: a page (EPForm) and the core performers, driven as the program drives
	/// them, under Xvfb. Errors the code reports show in the program's status bar.
	/// </summary>
	public class CoreRunTests : ProgramTest
	{
		public CoreRunTests()
			: base(typeof(TextFileWriter))
		{
		}

		/// <summary>
		/// Returns the first direct child of parent that is a T and passes match, or null; nested
		/// controls are not searched, so a control inside a panel or group box is not found.
		/// </summary>
		static T Find<T>(Control parent, Func<T, bool> match) where T : Control
		{
			foreach (Control c in parent.Controls)
				if (c is T && match((T)c))
					return (T)c;
			return null;
		}

		/// <summary>
		/// P_ indexes are page methods given to ValroRelTests.Run; W_Close is a TextFileWriter
		/// method and W_Filename one of its properties.
		/// </summary>
		const int P_Circle = 3, P_Line = 2, P_Text = 7, P_SaveBmp = 29, P_Print = 13;
		const int W_Close = 3, W_Filename = 1;

		[Fact]
		public void PagePropertiesChangeTheWindowAndDrawingsAreSavedToBmp()
		{
			// RunPage takes the ID of the designed page and returns the running page, which is the
			// one driven from here on.
			EPForm page = f.RunPage(((Iepid)NewPage()).ID);
			IPerformer p = page;
			p.setProperty(EPForm.ID_Text, null, "Run page");
			p.setProperty(EPForm.ID_Border, null, FormBorderStyle.FixedSingle);
			p.setProperty(EPForm.ID_Width, null, 200);
			p.setProperty(EPForm.ID_Height, null, 150);
			p.setProperty(EPForm.ID_BKcolor, null, Color.White);
			// Opacity is set as a percentage: 50 reads back as 0.5 on the Form, compared to two
			// decimal places.
			p.setProperty(EPForm.ID_Opacity, null, 50);
			Assert.Equal("Run page", page.Text);
			Assert.Equal(new Size(200, 150), page.ClientSize);
			Assert.Equal(Color.White, page.BackColor);
			Assert.Equal(FormBorderStyle.FixedSingle, page.FormBorderStyle);
			Assert.Equal(0.5, page.Opacity, 2);
			// The circle is filled with red around (50,50), so its centre pixel is red; the line
			// runs from x 0 to 199 at y 120, so (100,120) is blue; (150,80) is touched by neither
			// and shows the white background.
			ValroRelTests.Run(p, P_Circle, "c", new Point(50, 50), 20, 1f, Color.Red, true, Color.Red, true);
			ValroRelTests.Run(p, P_Line, "l", new Point(0, 120), new Point(199, 120), 3f, Color.Blue, true);
			ValroRelTests.Run(p, P_Text, "t", "EP", new Point(120, 10), new clsEPFont(new Font("DejaVu Sans", 20f, FontStyle.Bold), Color.Green), true);
			// Processes pending window messages, paints among them, before the bitmap is saved.
			Application.DoEvents();
			string bmp = Path.Combine(dir, "p.bmp");
			ValroRelTests.Run(p, P_SaveBmp, true, bmp);
			Assert.Equal("", Status);
			// Disposing the Bitmap releases the file it was read from.
			using (Bitmap b = new Bitmap(bmp))
			{
				Assert.Equal(page.ClientSize, b.Size);
				Assert.Equal(Color.Red.ToArgb(), b.GetPixel(50, 50).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(100, 120).ToArgb());
				Assert.Equal(Color.White.ToArgb(), b.GetPixel(150, 80).ToArgb());
				// Antialiased bold text has no single known pixel, so the 40 by 30 area right of
				// and below the text origin (120,10) is scanned for any mostly green pixel, G
				// above 100 and R below 50; both loops stop at the first one found.
				bool green = false;
				for (int x = 120; x < 160 && !green; x++)
					for (int y = 10; y < 40 && !green; y++)
						green = b.GetPixel(x, y).G > 100 && b.GetPixel(x, y).R < 50;
				Assert.True(green);
			}
			// no printer here: the stand-in says so, and the page reports it
			ValroRelTests.Run(p, P_Print, true, enumPrintOption.BestFit, 1d, 1d, "job", true);
			// The failure is reported to Status rather than thrown, so the test reads Status after
			// the call returns.
			Assert.Contains("printing returned 5", Status);
		}

		[Fact]
		public void KeyDownOfARunOnlyPageCallsTheScheduleHookOnF2()
		{
			EPForm page = f.RunPage(((Iepid)NewPage()).ID);
			int n = 0;
			// Both are process-wide statics; they are set only around the raised event and reset
			// in finally, so a failing handler cannot leave later tests in run-only mode with the
			// hook attached.
			clsAppGlobals.bRunOnly = true;
			clsAppGlobals.OnSetDeltaSchedule = delegate { n++; };
			try
			{
				Raise(page, "OnKeyDown", new KeyEventArgs(Keys.F2));
			}
			finally
			{
				clsAppGlobals.bRunOnly = false;
				clsAppGlobals.OnSetDeltaSchedule = null;
			}
			// Counting rather than setting a flag also catches the hook firing twice for one key.
			Assert.Equal(1, n);
		}

		[Fact]
		public void PageCopiedToMemoryComesBackTheSame()
		{
			// Made with new, outside the program, so it is neither a designed nor a running page;
			// the test disposes both pages itself.
			EPForm page = new EPForm();
			IPerformer p = page;
			p.ID = 4;
			p.InstanceName = "Page4";
			p.setProperty(EPForm.ID_Text, null, "Saved");
			p.setProperty(EPForm.ID_Width, null, 321);
			p.setProperty(EPForm.ID_BKcolor, null, Color.Navy);
			ValroRelTests.Run(p, P_Line, "l", new Point(1, 2), new Point(3, 4), 2f, Color.Red, true);
			EPString s = new EPString();
			s.ID = 7;
			s.setProperty(1, null, "hello");
			page.AddChildPerformer(s);
			// An action calling method 2 of performer 7, the EPString child, with one parameter,
			// wrapped in task 3 and set on event 108, so the copy can be checked for child, task
			// and event together.
			clsAction act = new clsAction();
			act.nPerformerID = 7;
			act.nMethodID = 2;
			act.methodParams = new clsProperty[] { new clsProperty("x") };
			clsTask task = new clsTask();
			task.nTaskID = 3;
			task.objActions = new clsAction[] { act };
			p.getEventByID(108).getBaseEvent().setTask(task);

			byte[] bs = page.CopyToMem();
			EPForm back = EPForm.GetFromMem(bs, 2, 1, 9, "Copy", "Template");
			// GetFromMem registers the loaded page in the global pageLoadBuffer under its new ID
			// 9; removing it, and asserting it was there, keeps that buffer clear for other tests.
			Assert.True(clsAppGlobals.pageLoadBuffer.RemovePage(9));
			((IPerformer)back).OnDeserialize();
			IPerformer q = back;
			Assert.Equal("", Status);
			Assert.Equal(9, q.ID);
			Assert.Equal("Copy", q.InstanceName);
			Assert.Equal("Saved", back.Text);
			Assert.Equal(321, q.getProperty(EPForm.ID_Width, null));
			Assert.Equal(Color.Navy, back.BackColor);
			Assert.Equal(1, ((clsDrawingList)q.getProperty(EPForm.ID_Drawings, null)).Count);
			Assert.Equal(3, q.getEventByID(108).getBaseEvent().getTask().nTaskID);
			IPerformer s2 = Assert.Single(back.Children);
			Assert.Equal(7, s2.ID);
			// The child's ParentID follows the page's new ID 9, not the original 4.
			Assert.Equal(9, s2.ParentID);
			Assert.Equal("hello", s2.getProperty(1, null));
			page.Dispose();
			back.Dispose();
		}

		const int S_String = 1, S_Size = 2, S_Start = 3, S_Length = 4, S_Sub = 5, S_Search = 6, S_SearchLen = 7, S_Found = 8, S_FoundI = 9,
			S_Equal = 10, S_EqualI = 11, S_Begin = 12, S_BeginI = 13, S_End = 14, S_EndI = 15, S_Left = 16, S_Right = 17, S_Trim = 18,
			S_Result = 19, S_Key = 20, S_Enc = 21, S_Dec = 22;

		[Fact]
		public void EPStringOperatesOnItsStringAndDecryptsWhatItEncrypted()
		{
			EPString s = new EPString();
			s.setProperty(S_String, null, "  Hello World  ");
			s.setProperty(S_Start, null, 2);
			s.setProperty(S_Length, null, 5);
			s.setProperty(S_Search, null, "world");
			// "  Hello World  " has two spaces on each side, 15 characters; Start 2 and Length 5
			// select "Hello", and Left is the first 5 characters, "  Hel".
			Assert.Equal(15, s.getProperty(S_Size, null));
			Assert.Equal("Hello", s.getProperty(S_Sub, null));
			Assert.Equal(5, s.getProperty(S_SearchLen, null));
			Assert.Equal(false, s.getProperty(S_Found, null));
			Assert.Equal(true, s.getProperty(S_FoundI, null));
			Assert.Equal("  Hel", s.getProperty(S_Left, null));
			Assert.Equal("ld  ", s.getProperty(S_Right, null).ToString().Substring(1));
			Assert.Equal("Hello World", s.getProperty(S_Trim, null));
			s.setProperty(S_Search, null, "  hello");
			Assert.Equal(false, s.getProperty(S_Begin, null));
			Assert.Equal(true, s.getProperty(S_BeginI, null));
			s.setProperty(S_Search, null, "LD  ");
			Assert.Equal(false, s.getProperty(S_End, null));
			Assert.Equal(true, s.getProperty(S_EndI, null));
			s.setProperty(S_Search, null, "  HELLO WORLD  ");
			Assert.Equal(false, s.getProperty(S_Equal, null));
			Assert.Equal(true, s.getProperty(S_EqualI, null));
			s.setProperty(S_Search, null, "o");
			// Method 2 with "0" puts into Result the string with each "o", the current Search
			// value, replaced.
			ValroRelTests.Run(s, 2, "0");
			Assert.Equal("  Hell0 W0rld  ", s.getProperty(S_Result, null));
			ValroRelTests.Run(s, 1);
			Assert.Equal("Hello World", s.getProperty(S_String, null));

			// After method 1 String reads "Hello World", 11 characters; its encryption is 22
			// characters, and encrypting that 22-character text gives 44, twice the input length
			// in both cases.
			s.setProperty(S_Key, null, "0123456789abcdef");
			string enc = (string)s.getProperty(S_Enc, null);
			Assert.Equal(22, enc.Length);
			s.setProperty(S_String, null, enc);
			Assert.Equal("Hello World", s.getProperty(S_Dec, null));
			Assert.Equal(44, ((string)s.getProperty(S_Enc, null)).Length);
			Assert.Equal("", Status);
		}

		[Fact]
		public void ChoosingAMenuItemFiresItsEvent()
		{
			EPForm page = NewPage();
			int id = ((Iepid)page).ID;
			clsMenuPerformer menu = (clsMenuPerformer)Put(typeof(clsMenuPerformer));
			IPerformer w = Put(typeof(TextFileWriter));
			string log = Path.Combine(dir, "menu.txt");
			w.setProperty(W_Filename, null, log);
			// A null parent makes a top-level item; Open sits under File.
			clsEPMenuItem file = menu.AddNewItem(null, "File");
			clsEPMenuItem open = menu.AddNewItem(file, "Open");
			menu.AddNewItem(null, "Help");
			// One event per item, Open included, so three items give three events.
			Assert.Equal(3, ((IPerformer)menu).getEventCount());
			NewAction(page, w, "SetText", "open");
			NewAction(page, w, "WriteLine");
			Assign(menu, open.ID);
			// The same menu is chosen as both the main and the context menu, so the run page shows
			// it in both and each click below should write one line.
			PropertyDialog<dlgPropSelect>(page, EPForm.ID_MainMenu, d => Pick(d, ((IPerformer)menu).InstanceName));
			PropertyDialog<dlgPropSelect>(page, EPForm.ID_ContextMenu, d => Pick(d, ((IPerformer)menu).InstanceName));

			EPForm run = f.RunPage(id);
			// Only the top-level items File and Help are on the menu bar; Open is nested under
			// File.
			Assert.Equal(new[] { "File", "Help" }, new[] { run.Menu.MenuItems[0].Text, run.Menu.MenuItems[1].Text });
			Assert.Equal(2, run.ContextMenu.MenuItems.Count);
			run.Menu.MenuItems[0].MenuItems[0].PerformClick();
			run.ContextMenu.MenuItems[0].MenuItems[0].PerformClick();
			// The writer on the running page is found by the designed writer's ID and closed
			// before the file is read.
			ValroRelTests.Run(run.FindComponentByID(w.ID), W_Close);
			Assert.Equal("", Status);
			Assert.Equal(new[] { "open", "open" }, File.ReadAllLines(log));
		}

		static void Exec(DbConnection con, string sql)
		{
			using (DbCommand cmd = con.CreateCommand())
			{
				cmd.CommandText = sql;
				cmd.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// Opens a connection of its own and formats each row's first two columns as "name=qty", so
		/// results compare as plain strings.
		/// </summary>
		static List<string> Rows(EPConnectionString cs, string sql)
		{
			List<string> rows = new List<string>();
			using (DbConnection con = cs.CreateConnection())
			{
				con.Open();
				using (DbCommand cmd = con.CreateCommand())
				{
					cmd.CommandText = sql;
					using (DbDataReader r = cmd.ExecuteReader())
						while (r.Read())
							rows.Add(r[0] + "=" + r[1]);
				}
			}
			return rows;
		}

		[Fact]
		public void DataTransferCopiesNewRowsIntoTheDestinationTable()
		{
			EPConnectionString cs = new EPConnectionString("Mono.Data.Sqlite", "Data Source=" + Path.Combine(dir, "db.sqlite") + ";Version=3");
			using (DbConnection con = cs.CreateConnection())
			{
				con.Open();
				Exec(con, "CREATE TABLE src (name TEXT, qty INTEGER, changed DATETIME)");
				Exec(con, "CREATE TABLE dst (name TEXT, qty INTEGER)");
				// Quantities 1, 5 and 7, each row with a later changed time than the one before.
				Exec(con, "INSERT INTO src VALUES ('a', 1, '2024-01-01 10:00:00'), ('b', 5, '2024-01-02 10:00:00'), ('c', 7, '2024-01-03 10:00:00')");
			}
			EPDataTransfer dt = new EPDataTransfer();
			List<int> fired = new List<int>();
			// Every event of the transfer records its ID in firing order, so the test checks which
			// events fire and their order.
			for (int i = 0; i < dt.getEventCount(); i++)
			{
				IEvent ev = dt.getEventByIndex(i);
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(ev.ID); });
			}
			DataSourceQuery src = new DataSourceQuery();
			src.connect = cs;
			src.qry = new EPQuery("SELECT name, qty, changed FROM src WHERE qty > @min");
			src.TimestampField = "changed";
			DTDest dest = new DTDest();
			dest.connect = cs;
			dest.TableName = "dst";
			dest.fields.Add(new EPField("name", System.Data.OleDb.OleDbType.VarWChar));
			dest.fields.Add(new EPField("qty", System.Data.OleDb.OleDbType.Integer));
			dt.setProperty(2, null, src);
			dt.setProperty(3, null, dest);
			EPField min = new EPField();
			min.Name = "min";
			// Method 2 binds the query's @min parameter to 2, so "qty > @min" takes b and c but
			// not a.
			ValroRelTests.Run(dt, 2, min, 2);
			ValroRelTests.Run(dt, 1);
			Assert.Equal("", Status);
			Assert.Equal(new List<int> { 100, 101 }, fired);
			Assert.Equal(new List<string> { "b=5", "c=7" }, Rows(cs, "SELECT name, qty FROM dst ORDER BY name"));
			// Property 8 holds the changed value of row c, the newest row copied.
			Assert.Equal(new DateTime(2024, 1, 3, 10, 0, 0), ((ClientDate)dt.getProperty(8, null)).dt);

			// the next start copies only rows changed after the timestamp
			using (DbConnection con = cs.CreateConnection())
			{
				con.Open();
				Exec(con, "INSERT INTO src VALUES ('d', 9, '2024-01-04 10:00:00')");
			}
			// Only d is newer than the stored timestamp, so b and c are not copied again.
			ValroRelTests.Run(dt, 1);
			Assert.Equal(new List<string> { "b=5", "c=7", "d=9" }, Rows(cs, "SELECT name, qty FROM dst ORDER BY name"));
			Assert.Equal("", Status);
		}

		[Fact]
		public void MultiSelectionSharesCommonPropertiesAndSetsThemOnAll()
		{
			EPForm a = new EPForm(), b = new EPForm();
			clsPerformerCollect all = new clsPerformerCollect();
			all.addPerformer(a);
			all.addPerformer(b);
			IPerformer c = all;
			List<string> names = new List<string>();
			for (int i = 0; i < c.Count; i++)
				names.Add(c.GetPropertyName(i));
			// The properties both pages share, in the order the collection lists them.
			Assert.Equal(new[] { "Left", "Top", "Width", "Height", "Visible", "Title", "BackColor", "ForeColor", "RightToLeft" }, names);
			// as the property window sets a value: on the shown property, then OnPropertyChange
			int t = names.IndexOf("Title");
			bool reload = false;
			c[t].objProperty.setProperty("Both");
			c.OnPropertyChange(t, "Both", ref reload);
			c.setProperty(names.IndexOf("Width"), null, 250);
			Assert.Equal("Both", a.Text);
			Assert.Equal("Both", b.Text);
			Assert.Equal(250, ((IPerformer)b).getProperty(EPForm.ID_Width, null));
			a.Dispose();
			b.Dispose();
		}

		[Fact]
		public void DataSourceDialogAndCellEditorsPickValues()
		{
			using (dlgSelectDataSource dlg = new dlgSelectDataSource())
			{
				// The current source is a DataSourceTextFile, so TextFile, index 1, starts
				// selected.
				dlg.LoadData(EPDataTransfer.dsList, new DataSourceTextFile());
				dlg.Show();
				ListBox list = Find<ListBox>(dlg, l => true);
				Assert.Equal(new[] { "DataQuery", "TextFile" }, new[] { list.GetItemText(list.Items[0]), list.GetItemText(list.Items[1]) });
				Assert.Equal(1, list.SelectedIndex);
				list.SelectedIndex = 0;
				Find<Button>(dlg, x => x.Text == "OK").PerformClick();
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
				Assert.True(dlg.objRet.Equals(typeof(DataSourceQuery)));
				Assert.IsType<DataSourceQuery>(dlg.objRet.CreateDataSource());
			}

			ComboLook yn = (ComboLook)new DataEditorLookupYesNo().MakeComboBox();
			// A LookupValue of 1 selects "Yes"; selecting index 1 reads back as false.
			yn.LookupValue = 1;
			Assert.Equal("Yes", yn.GetItemText(yn.SelectedItem));
			yn.SelectedIndex = 1;
			Assert.Equal(false, yn.LookupValue);

			DataEditorLookup consts = new DataEditorLookup();
			consts.values = new LookupConst[2];
			for (int i = 0; i < 2; i++)
			{
				consts.values[i] = new LookupConst();
				consts.values[i].sName = i == 0 ? "Red" : "Blue";
				consts.values[i].val = i + 1;
			}
			// The clone's combo box is used, so the copied values must carry both names and
			// values.
			ComboLook cl = (ComboLook)((DataEditorLookup)consts.Clone()).MakeComboBox();
			// The string "2" matches the value 2 stored as an int, selecting "Blue".
			cl.LookupValue = "2";
			Assert.Equal("Blue", cl.GetItemText(cl.SelectedItem));

			// the date editor's dialog, starting from the cell's value
			DataEditorDatetime de = new DataEditorDatetime();
			de.currentValue = "2023-05-06 07:08:09";
			using (dlgSelectDateTime dd = new dlgSelectDateTime())
			{
				dd.LoadData(clsProperty.ToDateTime(de.currentValue));
				dd.Show();
				Find<DateTimePicker>(dd, x => x.Format == DateTimePickerFormat.Long).Value = new DateTime(2024, 2, 29);
				Find<Button>(dd, x => x.Text == "OK").PerformClick();
				// The date comes from the picker and the time of day from the cell's starting
				// value.
				Assert.Equal(new DateTime(2024, 2, 29, 7, 8, 9), dd.dRet);
			}
		}
	}
}
