/*
 * Run builds the action the program would build: it takes the method's Index and ParamCount from
 * getMethod, wraps each argument in a clsProperty and hands the action to DO; ScreenSaverTests and
 * WebCamTests reuse it. Fired plugs a handler on every event so a test sees which events fired and
 * in what order. The reader tests cover line reading, the restart after end of file, Close and a
 * missing file, and the writer tests cover overwrite, append and flush. The last two tests build
 * actions in the program's editor, then run the page. Being in the "clsAppGlobals" collection,
 * these tests never run in parallel with other xUnit tests of that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyvoLix;
using ValroRel;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The text-file performers, driven as the program drives them: properties set through
	/// IProperties, methods run through DO with the action the program builds from getMethod,
	/// events running the task assigned to them in the EP program.
	/// </summary>
	[Collection("clsAppGlobals")]
	public class ValroRelTests : ProgramTest
	{
		public ValroRelTests()
			: base(typeof(TextFileReader))
		{
		}

		/// <summary>
		/// args needs at least ParamCount items, or the loop throws; extra items are ignored, so
		/// methods without parameters are called with none.
		/// </summary>
		internal static void Run(IPerformer p, int method, params object[] args)
		{
			clsMethod m = p.getMethod(method);
			clsAction act = new clsAction();
			act.nMethodID = m.Index;
			act.methodParams = new clsProperty[m.ParamCount];
			for (int i = 0; i < m.ParamCount; i++)
				act.methodParams[i] = new clsProperty(args[i]);
			p.DO(act, null, null);
		}
		static object Get(IPerformer p, int index)
		{
			return p.getProperty(index, null);
		}
		string NewFile(string text)
		{
			string f = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(f, text);
			return f;
		}
		/// <summary>
		/// ev is declared inside the loop body, so each handler records its own event's ID rather
		/// than the last one's.
		/// </summary>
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
		/// Property indexes of the reader (R_) and writer (W_), as passed to getProperty and
		/// setProperty.
		/// </summary>
		const int R_Filename = 1, R_Opened = 2, R_EOF = 3, R_Text = 4, R_CRLF = 5, R_Size = 6, R_Error = 7, R_ErrMsg = 8;
		/// <summary>
		/// Method IDs given to getMethod through Run.
		/// </summary>
		const int R_ReadLine = 1, R_Close = 2, R_ReadAll = 4;
		const int W_Filename = 1, W_Opened = 2, W_Append = 3, W_Flush = 5, W_Error = 6;
		const int W_WriteLine = 1, W_SetText = 2, W_Close = 3;

		[Fact]
		public void ReadLineReadsEachLineThenFiresEndOfFileAndStartsOver()
		{
			TextFileReader r = new TextFileReader();
			List<int> fired = Fired(r);
			string f = NewFile("first\nsecond\n");
			r.setProperty(R_Filename, null, f);
			// "first\nsecond\n" is 5 + 1 + 6 + 1 = 13 bytes, and Size reads it before the file is
			// opened.
			Assert.Equal(13L, Get(r, R_Size));

			Run(r, R_ReadLine);
			Assert.Equal("first", Get(r, R_Text));
			Assert.True((bool)Get(r, R_Opened));
			// From here each line read ends with "\r\n", though the file holds "\n".
			r.setProperty(R_CRLF, null, true);
			Run(r, R_ReadLine);
			Assert.Equal("second\r\n", Get(r, R_Text));
			// The read past the last line gives an empty Text, sets EOF and closes the file; the
			// two events fired were 100, at the first read, then 101 here.
			Run(r, R_ReadLine);
			Assert.Equal("", Get(r, R_Text));
			Assert.True((bool)Get(r, R_EOF));
			Assert.False((bool)Get(r, R_Opened));
			Assert.Equal(new List<int> { 100, 101 }, fired);

			// The next read opens the file again at its first line, and the CRLF setting still
			// holds.
			Run(r, R_ReadLine);
			Assert.Equal("first\r\n", Get(r, R_Text));
		}

		[Fact]
		public void ReadAllReadsTheWholeFileDecodedAsReadLineDoes()
		{
			TextFileReader r = new TextFileReader();
			string f = Path.Combine(dir, "u.txt");
			// Written without a byte order mark; ReadAll keeps the "\n" inside the text, and
			// ReadLine afterwards starts again from the top.
			File.WriteAllText(f, "Grüße\nzwei", new System.Text.UTF8Encoding(false));
			r.setProperty(R_Filename, null, f);
			Run(r, R_ReadAll);
			Assert.Equal("Grüße\nzwei", Get(r, R_Text));
			Assert.True((bool)Get(r, R_EOF));
			Run(r, R_ReadLine);
			Assert.Equal("Grüße", Get(r, R_Text));
		}

		[Fact]
		public void CloseReleasesTheFileAndTheNextReadStartsAgain()
		{
			TextFileReader r = new TextFileReader();
			string f = NewFile("one\ntwo\n");
			r.setProperty(R_Filename, null, f);
			Run(r, R_ReadLine);
			// After Close the file is rewritten, and the next read sees only the new content.
			Run(r, R_Close);
			Assert.False((bool)Get(r, R_Opened));
			File.WriteAllText(f, "new\n");
			Run(r, R_ReadLine);
			Assert.Equal("new", Get(r, R_Text));
		}

		[Fact]
		public void MissingFileSetsErrorAndFiresError()
		{
			TextFileReader r = new TextFileReader();
			List<int> fired = Fired(r);
			// A file that does not exist leaves Text empty, sets Error and ErrMsg, and fires event
			// 102.
			r.setProperty(R_Filename, null, Path.Combine(dir, "none.txt"));
			Run(r, R_ReadLine);
			Assert.True((bool)Get(r, R_Error));
			Assert.NotEqual("", Get(r, R_ErrMsg));
			Assert.Contains(102, fired);
			Assert.Equal("", Get(r, R_Text));
		}

		[Fact]
		public void WriterWritesLinesOverwritingOrAppendingAndCloses()
		{
			TextFileWriter w = new TextFileWriter();
			string f = NewFile("old\n");
			w.setProperty(W_Filename, null, f);
			// The first WriteLine opens the file; Append is still false, so "old" is overwritten.
			Run(w, W_SetText, "a");
			Run(w, W_WriteLine);
			Assert.True((bool)Get(w, W_Opened));
			Run(w, W_SetText, "b");
			Run(w, W_WriteLine);
			Run(w, W_Close);
			Assert.False((bool)Get(w, W_Opened));
			Assert.Equal(new[] { "a", "b" }, File.ReadAllLines(f));

			// With Append set, the lines written after the earlier Close are added after "a" and
			// "b".
			w.setProperty(W_Append, null, true);
			Run(w, W_SetText, "c");
			Run(w, W_WriteLine);
			Run(w, W_Close);
			Assert.Equal(new[] { "a", "b", "c" }, File.ReadAllLines(f));
		}

		[Fact]
		public void FlushWritesBeforeClose()
		{
			TextFileWriter w = new TextFileWriter();
			string f = Path.Combine(dir, "flush.txt");
			w.setProperty(W_Filename, null, f);
			w.setProperty(W_Flush, null, true);
			Run(w, W_SetText, "now");
			Run(w, W_WriteLine);
			// The writer still holds the file open, so it is read with FileShare.ReadWrite; the
			// line is already there because of Flush.
			using (FileStream s = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (StreamReader sr = new StreamReader(s))
				Assert.Equal("now", sr.ReadLine());
			Run(w, W_Close);
		}

		[Fact]
		public void EventRunsItsTaskOnAnotherPerformer()
		{
			EPForm page = NewPage();
			IPerformer r = Put(typeof(TextFileReader));
			IPerformer w = Put(typeof(TextFileWriter));
			string log = Path.Combine(dir, "log.txt");
			w.setProperty(W_Filename, null, log);
			r.setProperty(R_Filename, null, NewFile("x\n"));
			NewAction(page, w, "SetText", "end reached");
			NewAction(page, w, "WriteLine");
			// Event 101 of the reader gets every action, the two just made on the writer.
			Assign(r, 101);

			// The running page holds its own performers, found by the designed ones' IDs.
			EPForm run = f.RunPage(((Iepid)page).ID);
			Run(run.FindComponentByID(r.ID), R_ReadLine);
			// The second read passes the single line, fires 101, and the task writes "end reached"
			// once; the writer's Close then lets the log be read.
			Run(run.FindComponentByID(r.ID), R_ReadLine);
			Run(run.FindComponentByID(w.ID), W_Close);
			Assert.Equal(new[] { "end reached" }, File.ReadAllLines(log));
		}

		[Fact]
		public void AssignActionsMadeInTheActionEditorGivesTheEventTheActionsPicked()
		{
			EPForm page = NewPage();
			IPerformer r = Put(typeof(TextFileReader));
			IPerformer w = Put(typeof(TextFileWriter));
			string log = Path.Combine(dir, "log.txt");
			w.setProperty(W_Filename, null, log);
			r.setProperty(R_Filename, null, NewFile("x\n"));
			NewAction(page, w, "SetText", "opened");
			NewAction(page, w, "WriteLine");
			// the event is fixed (Open); the two actions picked become a task
			NewAction(page, r, "AssignActions", null, "Text File Writer1.SetText|Text File Writer1.WriteLine");
			// the tree keeps its place: the action under its method, the task under Tasks
			TreeView tv = Child<TreeView>(f);
			// NewAction leaves the tree's selection on the method's node.
			TreeNode nm = tv.SelectedNode;
			Assert.Contains(nm.Parent.Parent, tv.Nodes[0].Nodes.Cast<TreeNode>());
			Assert.Equal("Text File Reader1.AssignActions", ((ActionHeader)nm.LastNode.Tag).objAct.sName);
			Assert.Equal("Task1", tv.Nodes[0].LastNode.LastNode.Text);

			EPForm run = f.RunPage(((Iepid)page).ID);
			// Running the AssignActions action gives the two writer actions, as a task, to the
			// reader's event; the ReadLine after it opens the file.
			RunAction("Text File Reader1.AssignActions");
			Run(run.FindComponentByID(r.ID), R_ReadLine);
			Run(run.FindComponentByID(w.ID), W_Close);
			Assert.Equal(new[] { "opened" }, File.ReadAllLines(log));
		}
	}
}
