using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyvoLix;
using EPWord10;
using ZalbeVia;
using Xunit;
using WordApp = Microsoft.Office.Interop.Word.ApplicationClass;

namespace EP.Tests
{
	/// <summary>
	/// The Word performers on a page, with the Word stand-in (stubs/Word): documents in its plain
	/// form, opened, merged, filled and saved through the performers' methods; the user's own
	/// actions in Word (a new or opened document, closing it, quitting) through Word's object model.
	/// </summary>
	public class WordTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "word-" + Guid.NewGuid().ToString("N"));
		readonly Form page = new Form();
		readonly List<string> errors = new List<string>();
		readonly Dictionary<int, IPerformer> performers = new Dictionary<int, IPerformer>();

		const int M_OpenFile = 1, M_SaveFile = 2, M_Print = 3, M_MergeField = 4, M_MergeQuote = 5, M_CellPic = 6,
			M_CellText = 7, M_CopyGrid = 8, M_Reload = 9, M_Execute = 11, M_SaveAs = 12;
		const int P_File = 9, P_WorkFile = 10, P_Cancel = 12, P_CurrentFile = 14, P_ClosedFile = 15, P_DocCount = 16, P_Index = 17;

		public WordTests()
		{
			Directory.CreateDirectory(dir);
			clsAppGlobals.RunMode = true;
			clsAppGlobals.OnNotifyInfo = delegate (object s, string info, string msg) { errors.Add(msg); };
			clsAppGlobals.RequestFindPerformer = delegate (int pg, int id, bool create, bool show) { return performers[id]; };
			page.Show();
		}
		public void Dispose()
		{
			object no = false, m = Missing.Value;
			foreach (IPerformer p in performers.Values)
			{
				WordApp app = p is Word11 ? WordOf((Word11)p) : null;
				p.OnClosing();
				if (app != null)
					app.Quit(ref no, ref m, ref m);
			}
			page.Close();
			clsAppGlobals.RequestFindPerformer = null;
			clsAppGlobals.OnNotifyInfo = null;
			clsAppGlobals.OnLoadEventHandler = null;
			Directory.Delete(dir, true);
		}

		T Place<T>(T p, int id) where T : Control, IPerformer
		{
			p.ID = id;
			performers[id] = p;
			page.Controls.Add(p);
			p.OnDeserialize();
			return p;
		}
		string Doc(string name, params string[] lines)
		{
			string f = Path.Combine(dir, name);
			File.WriteAllText(f, string.Join("\n", lines));
			return f;
		}
		string[] Lines(string name)
		{
			return File.ReadAllText(Path.Combine(dir, name)).Split('\n');
		}
		/// <summary>
		/// A data table read from a comma-separated file.
		/// </summary>
		clsPerformer Table(int id, params string[] csv)
		{
			EPTable t = Place(new EPTable(), id);
			DataSourceTextFile src = new DataSourceTextFile();
			src.FileName = Doc("t" + id + ".csv", csv);
			t.setProperty(EPTable.ID_DataSource, null, src);
			ValroRelTests.Run(t, 1);
			clsPerformer p = new clsPerformer();
			p.ControlID = id;
			return p;
		}
		static void Pump(int ms)
		{
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; System.Threading.Thread.Sleep(20))
				Application.DoEvents();
		}
		static List<int> Fired(IPerformer p)
		{
			List<int> ids = new List<int>();
			for (int i = 0; i < p.getEventCount(); i++)
			{
				IEvent ev = p.getEventByIndex(i);
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { ids.Add(ev.ID); });
			}
			return ids;
		}
		/// <summary>
		/// The Word that the performer started, as the user reaches it.
		/// </summary>
		static WordApp WordOf(Word11 w)
		{
			return (WordApp)typeof(Word11).GetField("WordApp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w);
		}

		[Fact]
		public void Word11OpensSavesAsReloadsAndPrints()
		{
			Word11 w = Place(new Word11(), 1);
			string a = Doc("a.doc", "To {MERGEFIELD Name}", "| x | y |");
			w.setProperty(P_File, null, a);
			ValroRelTests.Run(w, M_CellText, "new", 1, 1, 2);
			ValroRelTests.Run(w, M_SaveAs, Path.Combine(dir, "b.doc"));
			Assert.Equal(new[] { "To {MERGEFIELD Name}", "| x | new |" }, Lines("b.doc"));
			Assert.Equal(Path.Combine(dir, "b.doc"), w.getProperty(P_CurrentFile, null));

			ValroRelTests.Run(w, M_Reload);
			Assert.Equal(a, w.getProperty(P_CurrentFile, null));
			ValroRelTests.Run(w, M_CellText, "z", 1, 1, 1);
			ValroRelTests.Run(w, M_SaveFile);
			Assert.Equal(new[] { "To {MERGEFIELD Name}", "| z | y |" }, Lines("a.doc"));
			Assert.Empty(errors);

			ValroRelTests.Run(w, M_Print);
			Assert.Equal(new[] { "No printers are installed." }, errors);
		}

		[Fact]
		public void Word10MergesFieldsFromTheCurrentRowAndQuotesIntoAWorkCopy()
		{
			Word10 w = Place(new Word10(), 1);
			clsPerformer people = Table(2, "Name,Amount", "Ann,12", "Bob,7");
			clsPerformer quotes = Table(3, "Key,Value", "Sender,The office", "Other,x");
			performers[2].setProperty(EPTable.ID_RowIndex, null, 1);
			string a = Doc("a.doc", "Dear {MERGEFIELD Name},", "you owe {MERGEFIELD Amount} ({MERGEFIELD Unknown}).", "| {QUOTE \"Sender\"} |");
			w.setProperty(P_File, null, a);
			ValroRelTests.Run(w, M_MergeField, people);
			ValroRelTests.Run(w, M_MergeQuote, quotes);
			ValroRelTests.Run(w, M_SaveFile);

			Assert.Equal(new[] { "Dear Bob,", "you owe 7 ({MERGEFIELD Unknown}).", "| The office |" }, Lines("a_merge.doc"));
			Assert.Equal(Path.Combine(dir, "a_merge.doc"), Path.GetFullPath(w.getProperty(P_WorkFile, null).ToString().Replace('\\', '/')));
			Assert.Equal("Dear {MERGEFIELD Name},", Lines("a.doc")[0]);
			Assert.Empty(errors);
		}

		[Fact]
		public void Word10FillsCellsAndCopiesAGridGrowingTheTable()
		{
			Word10 w = Place(new Word10(), 1);
			clsPerformer grid = Table(2, "Name,Qty,Price", "Ann,2,1.50", "Bob,5,0.20");
			// a hidden grid that shows Qty and Price only
			performers[2].setProperty(EPTable.ID_Visible, null, false);
			((EPTable)performers[2]).TableStyles[0].GridColumnStyles.RemoveAt(0);
			string pic = Doc("p.png", "");
			w.setProperty(P_File, null, Doc("a.doc", "| Name | Photo |", "| | |", "", "| a |"));
			ValroRelTests.Run(w, M_CellText, "Ann", 1, 2, 1);
			ValroRelTests.Run(w, M_CellPic, pic, 1, 2, 2);
			ValroRelTests.Run(w, M_CopyGrid, grid, 2, 1, 2);
			ValroRelTests.Run(w, M_SaveFile);

			Assert.Equal(new[] { "| Name | Photo |", "| Ann | {PICTURE " + pic + "} |", "",
				"|  | Qty | Price |", "|  | 2 | 1.50 |", "|  | 5 | 0.20 |" }, Lines("a_merge.doc"));
			Assert.Empty(errors);
		}

		[Fact]
		public void Word11FollowsTheDocumentsOfWordWithItsEvents()
		{
			Word11 w = Place(new Word11(), 1);
			List<int> fired = Fired(w);
			List<object> closed = new List<object>();
			bool cancel = true;
			w.getEventByID(100).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { w.setProperty(P_Cancel, null, cancel); cancel = false; });
			w.getEventByID(102).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { closed.Add(w.getProperty(P_ClosedFile, null)); });
			string a = Doc("a.doc", "| x |");
			ValroRelTests.Run(w, M_OpenFile, a);
			ValroRelTests.Run(w, M_CellText, "y", 1, 1, 1);
			ValroRelTests.Run(w, M_SaveFile);
			Assert.Equal("| x |", File.ReadAllText(a));
			ValroRelTests.Run(w, M_SaveFile);
			Assert.Equal("| y |", File.ReadAllText(a));

			// the user makes a new document and opens another in Word
			WordApp app = WordOf(w);
			object m = Missing.Value, b = Doc("b.doc", "b");
			app.Documents.Add(ref m, ref m, ref m, ref m);
			Pump(400);
			app.Documents.Open(ref b, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m);
			Pump(600);
			Assert.Equal(3, w.getProperty(P_DocCount, null));
			Assert.Equal(new[] { 100, 100, 103, 104 }, fired.ToArray());

			// then closes b's window, and quits Word
			foreach (Form f in Application.OpenForms)
				if (f is frmDocOwner && ((frmDocOwner)f).DocID == b.ToString())
				{
					f.Close();
					break;
				}
			Pump(1500);
			object no = false;
			app.Quit(ref no, ref m, ref m);
			Pump(1500);
			Assert.Equal(new[] { 100, 100, 103, 104, 101, 102, 101, 101, 106, 102, 102 }, fired.ToArray());
			Assert.Equal(new object[] { b, a, "Document1" }, closed.ToArray());
			Assert.Empty(errors);
		}

		[Fact]
		public void Word11BatchExecuteRunsTheActionsOnEachDocument()
		{
			Word11 w = Place(new Word11(), 1);
			string a = Doc("a.doc", "| a |"), b = Doc("b.doc", "| b |");
			ValroRelTests.Run(w, M_OpenFile, a);
			object m = Missing.Value, ob = b;
			WordOf(w).Documents.Open(ref ob, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m);
			Pump(400);
			clsAction fill = new clsAction();
			fill.nPerformerID = 1;
			fill.nMethodID = M_CellText;
			fill.methodParams = new clsProperty[] { new clsProperty("done"), new clsProperty(1), new clsProperty(1), new clsProperty(1) };
			clsAction save = new clsAction();
			save.nPerformerID = 1;
			save.nMethodID = M_SaveFile;
			clsTask task = new clsTask();
			task.objActions = new clsAction[] { fill, save };
			clsAppGlobals.OnLoadEventHandler = delegate (bool isAction, int id) { return id == 7 ? task : null; };
			clsPerformerActions acts = new clsPerformerActions();
			acts.ActionID = 7;

			clsAction batch = new clsAction();
			batch.nMethodID = M_Execute;
			batch.methodParams = new clsProperty[] { new clsProperty(acts) };
			w.DO(batch, null, new EPSTDEventArgs());
			Assert.Equal("| done |", File.ReadAllText(a));
			Assert.Equal("| done |", File.ReadAllText(b));
			Assert.Equal(1, w.getProperty(P_Index, null));
			Assert.Empty(errors);
		}

		[Fact]
		public void ChangedMarksDesignTimeEditsOnly()
		{
			Word10 w = new Word10();
			clsAppGlobals.RunMode = false;
			w.Changed = true;
			Assert.True(w.Changed);
			w.Changed = false;
			Assert.False(w.Changed);
			clsAppGlobals.RunMode = true;
			w.Changed = true;
			Assert.False(w.Changed);
		}
	}
}
