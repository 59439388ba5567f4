using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
	/// The Word performers on a page of the program, with the Word stand-in (stubs/Word): documents
	/// in its plain form, opened, merged, filled and saved through the performers' methods on the
	/// running page; the user's own actions in Word (a new or opened document, closing it,
	/// quitting) through Word's object model.
	/// </summary>
	public class WordTests : ProgramTest
	{
		readonly EPForm page;
		EPForm run;

		const int M_OpenFile = 1, M_SaveFile = 2, M_Print = 3, M_CellPic = 6,
			M_CellText = 7, M_Reload = 9, M_SaveAs = 12;
		const int P_File = 9, P_WorkFile = 10, P_Cancel = 12, P_CurrentFile = 14, P_ClosedFile = 15, P_DocCount = 16, P_Index = 17;

		public WordTests()
			: base(typeof(Word11), typeof(Word10))
		{
			page = NewPage();
		}
		public override void Dispose()
		{
			List<WordApp> apps = new List<WordApp>();
			if (run != null && !run.IsDisposed)
			{
				foreach (Word11 w in run.Controls.OfType<Word11>())
				{
					if (WordOf(w) != null)
						apps.Add(WordOf(w));
				}
			}
			// closing the page closes the performers' documents; Word itself is then quit
			base.Dispose();
			object no = false, m = Missing.Value;
			foreach (WordApp app in apps)
				app.Quit(ref no, ref m, ref m);
		}

		/// <summary>
		/// Page > Run on the page being designed.
		/// </summary>
		void Run()
		{
			run = f.RunPage(((Iepid)page).ID);
		}
		/// <summary>
		/// The performer of the running page that was put on the page being designed.
		/// </summary>
		T Running<T>(IPerformer p) where T : IPerformer
		{
			return (T)run.FindComponentByID(p.ID);
		}
		string Doc(string name, params string[] lines)
		{
			string file = Path.Combine(dir, name);
			File.WriteAllText(file, string.Join("\n", lines));
			return file;
		}
		string[] Lines(string name)
		{
			return File.ReadAllText(Path.Combine(dir, name)).Split('\n');
		}
		/// <summary>
		/// A data table put on the page, its data source a comma-separated file.
		/// </summary>
		IPerformer Table(params string[] csv)
		{
			IPerformer t = Put(typeof(EPTable));
			DataSourceTextFile src = new DataSourceTextFile();
			src.FileName = Doc("t" + t.ID + ".csv", csv);
			t.setProperty(EPTable.ID_DataSource, null, src);
			return t;
		}
		/// <summary>
		/// The table on the running page queried.
		/// </summary>
		void Query(IPerformer t)
		{
			ValroRelTests.Run(Running<EPTable>(t), 1);
		}
		/// <summary>
		/// "New task..." on the project's Tasks node, with every action ticked.
		/// </summary>
		void NewTask()
		{
			TreeView tv = Child<TreeView>(f);
			foreach (TreeNode nd in tv.Nodes[0].Nodes)
			{
				if (nd.Tag is enumProjectIcons)
					tv.SelectedNode = nd;
			}
			Raise(tv.ContextMenu, "OnPopup", EventArgs.Empty);
			OnDialog<dlgActions>(d =>
			{
				foreach (TreeNode nd in Child<TreeView>(d).Nodes[0].Nodes)
					nd.Checked = true;
				((Button)d.AcceptButton).PerformClick();
			});
			Click(tv.ContextMenu, "New task...");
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
			IPerformer put = Put(typeof(Word11));
			IPerformer t = Table("Name", "Ann");
			NewAction(page, put, "MergeField", t.InstanceName);
			Run();
			Word11 w = Running<Word11>(put);
			string a = Doc("a.doc", "To {MERGEFIELD Name}", "| x | y |");
			// File opens the document when it is set on the running page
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
			Query(t);
			RunAction(put.InstanceName + ".MergeField");
			ValroRelTests.Run(w, M_SaveFile);
			Assert.Equal(new[] { "To Ann", "| z | y |" }, Lines("a_merge.doc"));
			Assert.Equal("", Status);

			ValroRelTests.Run(w, M_Print);
			Assert.Equal("No printers are installed.", Status);

			// opening another file drops the unsaved edits of the one open
			ValroRelTests.Run(w, M_Reload);
			ValroRelTests.Run(w, M_CellText, "lost", 1, 1, 1);
			ValroRelTests.Run(w, M_OpenFile, Doc("c.doc", "c"));
			Assert.Equal(new[] { "To {MERGEFIELD Name}", "| z | y |" }, Lines("a.doc"));
		}

		[Fact]
		public void Word10MergesFieldsFromTheCurrentRowAndQuotesIntoAWorkCopy()
		{
			IPerformer put = Put(typeof(Word10));
			IPerformer t1 = Table("Name,Amount", "Ann,12", "Bob,7");
			IPerformer t2 = Table("Key,Value", "Sender,The office", "Other,x");
			string a = Doc("a.doc", "Dear {MERGEFIELD Name},", "you owe {MERGEFIELD Amount} ({MERGEFIELD Unknown}).", "| {QUOTE \"Sender\"} |");
			put.setProperty(P_File, null, a);
			// the tables picked in the action editor
			NewAction(page, put, "MergeField", t1.InstanceName);
			NewAction(page, put, "MergeQuote", t2.InstanceName);
			Run();
			Word10 w = Running<Word10>(put);
			Query(t1);
			Query(t2);
			Running<EPTable>(t1).setProperty(EPTable.ID_RowIndex, null, 1);
			RunAction(put.InstanceName + ".MergeField");
			RunAction(put.InstanceName + ".MergeQuote");
			ValroRelTests.Run(w, M_SaveFile);

			Assert.Equal(new[] { "Dear Bob,", "you owe 7 ({MERGEFIELD Unknown}).", "| The office |" }, Lines("a_merge.doc"));
			Assert.Equal(Path.Combine(dir, "a_merge.doc"), Path.GetFullPath(w.getProperty(P_WorkFile, null).ToString().Replace('\\', '/')));
			Assert.Equal("Dear {MERGEFIELD Name},", Lines("a.doc")[0]);
			Assert.Equal("", Status);
		}

		[Fact]
		public void Word10FillsCellsAndCopiesAGridGrowingTheTable()
		{
			IPerformer put = Put(typeof(Word10));
			IPerformer t = Table("Name,Qty,Price", "Ann,2,1.50", "Bob,5,0.20");
			// a hidden grid that shows Qty and Price only
			t.setProperty(EPTable.ID_Visible, null, false);
			put.setProperty(P_File, null, Doc("a.doc", "| Name | Photo |", "| | |", "", "| a |"));
			NewAction(page, put, "CopyDataGrid", t.InstanceName, "2", "1", "2");
			Run();
			Word10 w = Running<Word10>(put);
			Query(t);
			Running<EPTable>(t).TableStyles[0].GridColumnStyles.RemoveAt(0);
			string pic = Doc("p.png", "");
			ValroRelTests.Run(w, M_CellText, "Ann", 1, 2, 1);
			ValroRelTests.Run(w, M_CellPic, pic, 1, 2, 2);
			RunAction(put.InstanceName + ".CopyDataGrid");
			ValroRelTests.Run(w, M_SaveFile);

			Assert.Equal(new[] { "| Name | Photo |", "| Ann | {PICTURE " + pic + "} |", "",
				"|  | Qty | Price |", "|  | 2 | 1.50 |", "|  | 5 | 0.20 |" }, Lines("a_merge.doc"));
			Assert.Equal("", Status);
		}

		[Fact]
		public void Word11FollowsTheDocumentsOfWordWithItsEvents()
		{
			IPerformer put = Put(typeof(Word11));
			Run();
			Word11 w = Running<Word11>(put);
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
			foreach (Form d in Application.OpenForms)
				if (d is frmDocOwner && ((frmDocOwner)d).DocID == b.ToString())
				{
					d.Close();
					break;
				}
			Pump(1500);
			object no = false;
			app.Quit(ref no, ref m, ref m);
			Pump(1500);
			Assert.Equal(new[] { 100, 100, 103, 104, 101, 102, 101, 101, 106, 102, 102 }, fired.ToArray());
			Assert.Equal(new object[] { b, a, "Document1" }, closed.ToArray());
			Assert.Equal("", Status);
		}

		[Fact]
		public void Word11BatchExecuteRunsTheActionsOnEachDocument()
		{
			IPerformer put = Put(typeof(Word11));
			NewAction(page, put, "CellText", "done", "1", "1", "1");
			NewAction(page, put, "SaveFile");
			NewTask();
			NewAction(page, put, "BatchExecute", "Task1");
			Run();
			Word11 w = Running<Word11>(put);
			string a = Doc("a.doc", "| a |"), b = Doc("b.doc", "| b |");
			ValroRelTests.Run(w, M_OpenFile, a);
			object m = Missing.Value, ob = b;
			WordOf(w).Documents.Open(ref ob, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m);
			Pump(400);

			RunAction(put.InstanceName + ".BatchExecute");
			Assert.Equal("| done |", File.ReadAllText(a));
			Assert.Equal("| done |", File.ReadAllText(b));
			Assert.Equal(1, w.getProperty(P_Index, null));
			Assert.Equal("", Status);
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
