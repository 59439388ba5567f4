// Stand-in for Microsoft Word's object model, which this machine does not have: built as Interop.Word
// (namespace Word, the Word 10 interop EPWord10.Word10 uses) and, with WORD11 defined, as
// Microsoft.Office.Interop.Word (the Word 11 interop ZalbeVia.Word11 uses). It holds only the members
// those two performers call, and the few a user of Word reaches (Documents.Add, Quit, closing Word's
// window). Word itself is a plain stand-in: documents are read from a file into memory (text, MERGEFIELD
// and QUOTE fields, tables and their cells, pictures put in cells) and written back to the file on Save,
// in a plain form of its own, one paragraph a line:
//     text with {MERGEFIELD Name} and {QUOTE "text"} fields and {PICTURE path} pictures
//     | a table row | one cell | between bars |      (consecutive rows form one table)
// Its windows (the application's and one per document) are windows of the user32 stand-in, named by
// their captions, so that the performers find and embed them; closing one there closes Word or the
// document. Opening, saving and closing raise the events Word raises. PrintOut prints the document's
// lines on the default printer through System.Drawing.Printing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

#if WORD11
namespace Microsoft.Office.Interop.Word
#else
namespace Word
#endif
{
	public enum WdFieldType
	{
		wdFieldEmpty = -1,
		wdFieldQuote = 35,
		wdFieldMergeField = 59,
	}

	public delegate void ApplicationEvents3_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
	public delegate void ApplicationEvents3_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);
	public delegate void ApplicationEvents3_DocumentOpenEventHandler(Document Doc);
	public delegate void ApplicationEvents3_NewDocumentEventHandler(Document Doc);
	public delegate void ApplicationEvents3_WindowSizeEventHandler(Document Doc, Window Wn);
	public delegate void ApplicationEvents3_QuitEventHandler();

	/// <summary>
	/// The user32 calls that make, name and remove Word's windows.
	/// </summary>
	static class User32
	{
		public const int GWL_WNDPROC = -4;
		public const int WM_CLOSE = 0x0010;
		public delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
		[DllImport("user32.dll", EntryPoint = "CreateWindowEx")]
		public static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style,
			int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);
		[DllImport("user32.dll", EntryPoint = "SetWindowText")]
		public static extern bool SetWindowText(IntPtr hWnd, string text);
		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		public static extern IntPtr SetWindowLong(IntPtr hWnd, int index, WndProc proc);
		[DllImport("user32.dll", EntryPoint = "DestroyWindow")]
		public static extern bool DestroyWindow(IntPtr hWnd);
	}

	public class ApplicationClass
	{
		bool visible = false;
		string caption = "Word";
		bool quitting = false;
		internal Window appWindow;
		internal Document active = null;
		Documents documents;
		Selection selection;
		CommandBars bars = new CommandBars();
		int nNew = 0;

		public ApplicationClass()
		{
			documents = new Documents(this);
			selection = new Selection(this);
			appWindow = new Window(this, null, caption);
		}

#if WORD11
		public event ApplicationEvents3_DocumentBeforeSaveEventHandler ApplicationEvents3_Event_DocumentBeforeSave;
		public event ApplicationEvents3_DocumentBeforeCloseEventHandler ApplicationEvents3_Event_DocumentBeforeClose;
		public event ApplicationEvents3_DocumentOpenEventHandler DocumentOpen;
		public event ApplicationEvents3_NewDocumentEventHandler ApplicationEvents4_Event_NewDocument;
		public event ApplicationEvents3_WindowSizeEventHandler WindowSize;
		public event ApplicationEvents3_QuitEventHandler ApplicationEvents4_Event_Quit;
		internal void onBeforeSave(Document d, ref bool saveAsUI, ref bool cancel) { if (ApplicationEvents3_Event_DocumentBeforeSave != null) ApplicationEvents3_Event_DocumentBeforeSave(d, ref saveAsUI, ref cancel); }
		internal void onBeforeClose(Document d, ref bool cancel) { if (ApplicationEvents3_Event_DocumentBeforeClose != null) ApplicationEvents3_Event_DocumentBeforeClose(d, ref cancel); }
		internal void onOpen(Document d) { if (DocumentOpen != null) DocumentOpen(d); }
		internal void onNew(Document d) { if (ApplicationEvents4_Event_NewDocument != null) ApplicationEvents4_Event_NewDocument(d); }
		internal void onQuit() { if (ApplicationEvents4_Event_Quit != null) ApplicationEvents4_Event_Quit(); }
#else
		public event ApplicationEvents3_DocumentBeforeCloseEventHandler DocumentBeforeClose;
		public event ApplicationEvents3_QuitEventHandler ApplicationEvents3_Event_Quit;
		internal void onBeforeSave(Document d, ref bool saveAsUI, ref bool cancel) { }
		internal void onBeforeClose(Document d, ref bool cancel) { if (DocumentBeforeClose != null) DocumentBeforeClose(d, ref cancel); }
		internal void onOpen(Document d) { }
		internal void onNew(Document d) { }
		internal void onQuit() { if (ApplicationEvents3_Event_Quit != null) ApplicationEvents3_Event_Quit(); }
#endif

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}
		/// <summary>
		/// The text of the application window's title.
		/// </summary>
		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value == null ? "" : value;
				if (appWindow != null)
					appWindow.setTitle(caption);
			}
		}
		public Documents Documents
		{
			get { return documents; }
		}
		public Selection Selection
		{
			get { return selection; }
		}
		public CommandBars CommandBars
		{
			get { return bars; }
		}
		/// <summary>
		/// The window of the active document; there is none while no document is open.
		/// </summary>
		public Window ActiveWindow
		{
			get
			{
				if (active == null)
					throw new COMException("This command is not available because no document is open.");
				return active.ActiveWindow;
			}
		}
		public void ShowMe()
		{
			visible = true;
		}
		/// <summary>
		/// Closes every document (each may cancel; SaveChanges true saves them), then the windows, and
		/// raises Quit.
		/// </summary>
		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			if (quitting)
				return;
			quitting = true;
			foreach (Document d in documents.list.ToArray())
				d.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
			if (documents.list.Count > 0)
			{
				quitting = false;
				return;
			}
			appWindow.destroy();
			appWindow = null;
			onQuit();
		}
		internal string newName()
		{
			nNew++;
			return "Document" + nNew.ToString();
		}
		/// <summary>
		/// Closing the application's window closes Word without saving.
		/// </summary>
		internal void onWindowClosed(Window w)
		{
			object oFalse = false, oMissing = Missing.Value;
			if (w == appWindow)
				Quit(ref oFalse, ref oMissing, ref oMissing);
			else if (w.doc != null)
				w.doc.Close(ref oFalse, ref oMissing, ref oMissing);
		}
	}

	public class Documents
	{
		ApplicationClass app;
		internal List<Document> list = new List<Document>();

		internal Documents(ApplicationClass a)
		{
			app = a;
		}
		public int Count
		{
			get { return list.Count; }
		}
		public Document Item(ref object Index)
		{
			if (Index is string)
			{
				foreach (Document d in list)
					if (string.Equals(d.Name, (string)Index, StringComparison.OrdinalIgnoreCase) || string.Equals(d.FullName, (string)Index, StringComparison.OrdinalIgnoreCase))
						return d;
				throw new COMException("The requested member of the collection does not exist.");
			}
			int i = Convert.ToInt32(Index);
			if (i < 1 || i > list.Count)
				throw new COMException("The requested member of the collection does not exist.");
			return list[i - 1];
		}
		/// <summary>
		/// Opens the file, or activates it when it is open already; raises DocumentOpen for a new one.
		/// </summary>
		Document open(object FileName, object ReadOnly, object Visible)
		{
			string path = Path.GetFullPath(Convert.ToString(FileName));
			foreach (Document d in list)
				if (string.Equals(d.FullName, path, StringComparison.OrdinalIgnoreCase))
				{
					app.active = d;
					return d;
				}
			Document doc = new Document(app, path, Document.Parse(File.ReadAllText(path)));
			doc.readOnly = ReadOnly is bool && (bool)ReadOnly;
			list.Add(doc);
			app.active = doc;
			app.onOpen(doc);
			return doc;
		}
		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
			ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog)
		{
			return open(FileName, ReadOnly, Visible);
		}
		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
			ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
		{
			return open(FileName, ReadOnly, Visible);
		}
		public Document Open2002(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
			ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog)
		{
			return open(FileName, ReadOnly, Visible);
		}
		public Document Open2000(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible)
		{
			return open(FileName, ReadOnly, Visible);
		}
		public Document OpenOld(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format)
		{
			return open(FileName, ReadOnly, Missing.Value);
		}
		public Document OpenOld(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format, ref object Encoding)
		{
			return open(FileName, ReadOnly, Missing.Value);
		}
		/// <summary>
		/// A new empty document, not yet saved to a file; raises NewDocument.
		/// </summary>
		public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
		{
			List<object> body = new List<object>();
			body.Add(new List<Part>());
			Document doc = new Document(app, app.newName(), body);
			list.Add(doc);
			app.active = doc;
			app.onNew(doc);
			return doc;
		}
	}

	/// <summary>
	/// A piece of a paragraph or of a cell: text, a field (Type; Text is the merge field's name or
	/// the quoted text) or a picture (Picture is its file).
	/// </summary>
	class Part
	{
		internal string Text = "";
		internal WdFieldType Type = WdFieldType.wdFieldEmpty;
		internal string Picture = null;
	}

	/// <summary>
	/// A table: rows of cells, each cell a list of parts.
	/// </summary>
	public class Table
	{
		internal List<List<List<Part>>> rows = new List<List<List<Part>>>();
		internal Document doc;

		internal int columnCount
		{
			get
			{
				int n = 0;
				foreach (List<List<Part>> r in rows)
					n = Math.Max(n, r.Count);
				return n;
			}
		}
		public Rows Rows
		{
			get { return new Rows(this); }
		}
		public Columns Columns
		{
			get { return new Columns(this); }
		}
		/// <summary>
		/// The cell at a row and column counted from 1.
		/// </summary>
		public Cell Cell(int Row, int Column)
		{
			if (Row < 1 || Row > rows.Count || Column < 1 || Column > rows[Row - 1].Count)
				throw new COMException("The requested member of the collection does not exist.");
			return new Cell(doc, rows[Row - 1][Column - 1]);
		}
	}

	public class Row
	{
		internal Table table;
		internal List<List<Part>> cells;
		internal Row(Table t, List<List<Part>> r)
		{
			table = t;
			cells = r;
		}
	}

	public class Rows
	{
		Table table;
		internal Rows(Table t)
		{
			table = t;
		}
		public int Count
		{
			get { return table.rows.Count; }
		}
		public Row Item(int Index)
		{
			if (Index < 1 || Index > table.rows.Count)
				throw new COMException("The requested member of the collection does not exist.");
			return new Row(table, table.rows[Index - 1]);
		}
		[System.Runtime.CompilerServices.IndexerName("_Default")]
		public Row this[int Index]
		{
			get { return Item(Index); }
		}
		/// <summary>
		/// A row of empty cells before BeforeRow, or at the end.
		/// </summary>
		public Row Add(ref object BeforeRow)
		{
			List<List<Part>> r = new List<List<Part>>();
			for (int i = table.columnCount; i > 0; i--)
				r.Add(new List<Part>());
			Row before = BeforeRow as Row;
			int at = before == null ? -1 : table.rows.IndexOf(before.cells);
			if (at < 0)
				table.rows.Add(r);
			else
				table.rows.Insert(at, r);
			return new Row(table, r);
		}
	}

	public class Column
	{
		internal Table table;
		internal int index;
		internal Column(Table t, int i)
		{
			table = t;
			index = i;
		}
	}

	public class Columns
	{
		Table table;
		internal Columns(Table t)
		{
			table = t;
		}
		public int Count
		{
			get { return table.columnCount; }
		}
		public Column Item(int Index)
		{
			if (Index < 1 || Index > table.columnCount)
				throw new COMException("The requested member of the collection does not exist.");
			return new Column(table, Index - 1);
		}
		[System.Runtime.CompilerServices.IndexerName("_Default")]
		public Column this[int Index]
		{
			get { return Item(Index); }
		}
		/// <summary>
		/// An empty cell in every row before BeforeColumn, or at the end of the rows.
		/// </summary>
		public Column Add(ref object BeforeColumn)
		{
			Column before = BeforeColumn as Column;
			int at = before == null ? table.columnCount : before.index;
			foreach (List<List<Part>> r in table.rows)
			{
				while (r.Count < at)
					r.Add(new List<Part>());
				r.Insert(at, new List<Part>());
			}
			return new Column(table, at);
		}
	}

	public class Cell
	{
		Document doc;
		List<Part> parts;
		internal Cell(Document d, List<Part> p)
		{
			doc = d;
			parts = p;
		}
		public void Select()
		{
			doc.app.Selection.select(parts, null);
		}
	}

	public class Tables
	{
		Document doc;
		internal Tables(Document d)
		{
			doc = d;
		}
		public int Count
		{
			get { return doc.tables().Count; }
		}
		public Table Item(int Index)
		{
			List<Table> l = doc.tables();
			if (Index < 1 || Index > l.Count)
				throw new COMException("The requested member of the collection does not exist.");
			return l[Index - 1];
		}
		[System.Runtime.CompilerServices.IndexerName("_Default")]
		public Table this[int Index]
		{
			get { return Item(Index); }
		}
	}

	public class Range
	{
		string text;
		internal Range(string s)
		{
			text = s;
		}
		public string Text
		{
			get { return text; }
		}
	}

	public class Field
	{
		Document doc;
		List<Part> parts;
		Part part;
		internal Field(Document d, List<Part> p, Part f)
		{
			doc = d;
			parts = p;
			part = f;
		}
		public WdFieldType Type
		{
			get { return part.Type; }
		}
		/// <summary>
		/// What the field shows: «Name» for a merge field, the quoted text for a quote field.
		/// </summary>
		public Range Result
		{
			get { return new Range(part.Type == WdFieldType.wdFieldMergeField ? "\u00ab" + part.Text + "\u00bb" : part.Text); }
		}
		public void Select()
		{
			doc.app.Selection.select(parts, part);
		}
	}

	public class Fields
	{
		Document doc;
		internal Fields(Document d)
		{
			doc = d;
		}
		/// <summary>
		/// The fields in the order they stand: paragraphs, and the cells of tables row by row.
		/// </summary>
		List<Field> all()
		{
			List<Field> l = new List<Field>();
			foreach (object b in doc.body)
			{
				if (b is Table)
				{
					foreach (List<List<Part>> r in ((Table)b).rows)
						foreach (List<Part> c in r)
							add(l, c);
				}
				else
					add(l, (List<Part>)b);
			}
			return l;
		}
		void add(List<Field> l, List<Part> parts)
		{
			foreach (Part p in parts)
				if (p.Type != WdFieldType.wdFieldEmpty)
					l.Add(new Field(doc, parts, p));
		}
		public int Count
		{
			get { return all().Count; }
		}
		public Field Item(int Index)
		{
			List<Field> l = all();
			if (Index < 1 || Index > l.Count)
				throw new COMException("The requested member of the collection does not exist.");
			return l[Index - 1];
		}
		[System.Runtime.CompilerServices.IndexerName("_Default")]
		public Field this[int Index]
		{
			get { return Item(Index); }
		}
	}

	/// <summary>
	/// What Field.Select or Cell.Select chose: a field, or a whole cell. Setting Text or adding a
	/// picture replaces it.
	/// </summary>
	public class Selection
	{
		ApplicationClass app;
		internal List<Part> parts = null;
		internal Part part = null;
		InlineShapes shapes;

		internal Selection(ApplicationClass a)
		{
			app = a;
			shapes = new InlineShapes(this);
		}
		internal void select(List<Part> p, Part f)
		{
			parts = p;
			part = f;
		}
		internal void replace(Part with)
		{
			if (parts == null)
				throw new COMException("Nothing is selected.");
			if (part == null)
			{
				parts.Clear();
				parts.Add(with);
			}
			else
			{
				int i = parts.IndexOf(part);
				if (i < 0)
					parts.Add(with);
				else
					parts[i] = with;
			}
			part = with;
		}
		public string Text
		{
			get
			{
				if (parts == null)
					return "";
				return part == null ? Document.Write(parts) : Document.Write(new List<Part>(new Part[] { part }));
			}
			set
			{
				Part p = new Part();
				p.Text = value == null ? "" : value;
				replace(p);
			}
		}
		public InlineShapes InlineShapes
		{
			get { return shapes; }
		}
	}

	public class InlineShape
	{
	}

	public class InlineShapes
	{
		Selection sel;
		internal InlineShapes(Selection s)
		{
			sel = s;
		}
		/// <summary>
		/// Puts the picture file in place of the selection.
		/// </summary>
		public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
		{
			if (!File.Exists(FileName))
				throw new COMException("The file " + FileName + " could not be found.");
			Part p = new Part();
			p.Picture = Path.GetFullPath(FileName);
			sel.replace(p);
			return new InlineShape();
		}
	}

	public class CommandBar
	{
		bool visible = true;
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}
	}

	/// <summary>
	/// Word's toolbars by name; each keeps whether it is shown.
	/// </summary>
	public class CommandBars
	{
		Dictionary<string, CommandBar> bars = new Dictionary<string, CommandBar>(StringComparer.OrdinalIgnoreCase);
		public CommandBar this[object Index]
		{
			get
			{
				string name = Convert.ToString(Index);
				CommandBar b;
				if (!bars.TryGetValue(name, out b))
				{
					b = new CommandBar();
					bars[name] = b;
				}
				return b;
			}
		}
	}

	public class Pane
	{
		bool rulers = true;
		public bool DisplayRulers
		{
			get { return rulers; }
			set { rulers = value; }
		}
	}

	public class View
	{
		bool bounds = true;
		public bool DisplayPageBoundaries
		{
			get { return bounds; }
			set { bounds = value; }
		}
	}

	/// <summary>
	/// A window of Word: the application's, or a document's. Its caption is the title of its
	/// user32 window.
	/// </summary>
	public class Window
	{
		ApplicationClass app;
		internal Document doc;
		internal IntPtr hWnd;
		User32.WndProc proc;
		string caption;
		Pane pane = new Pane();
		View view = new View();

		internal Window(ApplicationClass a, Document d, string title)
		{
			app = a;
			doc = d;
			caption = title;
			proc = new User32.WndProc(wndProc);
			hWnd = User32.CreateWindowEx(0, "OpusApp", title, 0, 0, 0, 640, 480, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			User32.SetWindowLong(hWnd, User32.GWL_WNDPROC, proc);
		}
		IntPtr wndProc(IntPtr h, int msg, IntPtr w, IntPtr l)
		{
			if (msg == User32.WM_CLOSE)
				app.onWindowClosed(this);
			return IntPtr.Zero;
		}
		internal void setTitle(string s)
		{
			if (hWnd != IntPtr.Zero)
				User32.SetWindowText(hWnd, s);
		}
		internal void destroy()
		{
			if (hWnd != IntPtr.Zero)
				User32.DestroyWindow(hWnd);
			hWnd = IntPtr.Zero;
		}
		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value == null ? "" : value;
				setTitle(caption);
			}
		}
		public Pane ActivePane
		{
			get { return pane; }
		}
		public View View
		{
			get { return view; }
		}
	}

	public class Document
	{
		internal ApplicationClass app;
		string path;
		internal bool readOnly = false;
		internal List<object> body;
		Window window;

		internal Document(ApplicationClass a, string file, List<object> content)
		{
			app = a;
			path = file;
			body = content;
			foreach (object b in body)
				if (b is Table)
					((Table)b).doc = this;
			window = new Window(a, this, Name);
		}
		public string FullName
		{
			get { return path; }
		}
		public string Name
		{
			get { return Path.GetFileName(path); }
		}
		public Window ActiveWindow
		{
			get { return window; }
		}
		public Fields Fields
		{
			get { return new Fields(this); }
		}
		public Tables Tables
		{
			get { return new Tables(this); }
		}
		internal List<Table> tables()
		{
			List<Table> l = new List<Table>();
			foreach (object b in body)
				if (b is Table)
					l.Add((Table)b);
			return l;
		}

		static Regex rxField = new Regex(@"\{(MERGEFIELD|QUOTE|PICTURE) ([^}]*)\}");
		static List<Part> parseParts(string s)
		{
			List<Part> l = new List<Part>();
			int at = 0;
			foreach (Match m in rxField.Matches(s))
			{
				if (m.Index > at)
					l.Add(text(s.Substring(at, m.Index - at)));
				Part p = new Part();
				string arg = m.Groups[2].Value.Trim();
				switch (m.Groups[1].Value)
				{
					case "MERGEFIELD":
						p.Type = WdFieldType.wdFieldMergeField;
						p.Text = arg.Split(' ')[0];
						break;
					case "QUOTE":
						p.Type = WdFieldType.wdFieldQuote;
						p.Text = arg.Trim('"');
						break;
					default:
						p.Picture = arg;
						break;
				}
				l.Add(p);
				at = m.Index + m.Length;
			}
			if (at < s.Length)
				l.Add(text(s.Substring(at)));
			return l;
		}
		static Part text(string s)
		{
			Part p = new Part();
			p.Text = s;
			return p;
		}
		/// <summary>
		/// The document's paragraphs and tables, read from the plain form.
		/// </summary>
		internal static List<object> Parse(string s)
		{
			List<object> body = new List<object>();
			Table t = null;
			foreach (string line0 in s.Split('\n'))
			{
				string line = line0.TrimEnd('\r');
				string row = line.Trim();
				if (row.StartsWith("|"))
				{
					if (t == null)
					{
						t = new Table();
						body.Add(t);
					}
					row = row.Substring(1);
					if (row.EndsWith("|"))
						row = row.Substring(0, row.Length - 1);
					List<List<Part>> cells = new List<List<Part>>();
					foreach (string c in row.Split('|'))
						cells.Add(parseParts(c.Trim()));
					t.rows.Add(cells);
				}
				else
				{
					t = null;
					body.Add(parseParts(line));
				}
			}
			return body;
		}
		internal static string Write(List<Part> parts)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Part p in parts)
			{
				if (p.Picture != null)
					sb.Append("{PICTURE " + p.Picture + "}");
				else if (p.Type == WdFieldType.wdFieldMergeField)
					sb.Append("{MERGEFIELD " + p.Text + "}");
				else if (p.Type == WdFieldType.wdFieldQuote)
					sb.Append("{QUOTE \"" + p.Text + "\"}");
				else
					sb.Append(p.Text);
			}
			return sb.ToString();
		}
		/// <summary>
		/// The document in the plain form, one line a paragraph or a table row.
		/// </summary>
		internal string[] lines()
		{
			List<string> l = new List<string>();
			foreach (object b in body)
			{
				if (b is Table)
				{
					foreach (List<List<Part>> r in ((Table)b).rows)
					{
						StringBuilder sb = new StringBuilder("|");
						foreach (List<Part> c in r)
							sb.Append(" " + Write(c) + " |");
						l.Add(sb.ToString());
					}
				}
				else
					l.Add(Write((List<Part>)b));
			}
			return l.ToArray();
		}
		/// <summary>
		/// Writes the document to sFile after DocumentBeforeSave, which may cancel it. A new document
		/// that has no file yet is not written.
		/// </summary>
		bool save(string sFile)
		{
			bool saveAsUI = false, cancel = false;
			app.onBeforeSave(this, ref saveAsUI, ref cancel);
			if (cancel || !Path.IsPathRooted(sFile))
				return false;
			File.WriteAllText(sFile, string.Join("\n", lines()));
			return true;
		}
		public void Save()
		{
			if (readOnly)
				throw new COMException("This document is read-only.");
			save(path);
		}
		public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
			ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
			ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
			ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
		{
			string sFile = Path.GetFullPath(Convert.ToString(FileName));
			if (save(sFile))
			{
				path = sFile;
				readOnly = false;
				window.Caption = Name;
			}
		}
		/// <summary>
		/// After DocumentBeforeClose, which may cancel it, the document is saved when SaveChanges is
		/// true, leaves Documents and its window is removed.
		/// </summary>
		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			if (!app.Documents.list.Contains(this))
				return;
			bool cancel = false;
			app.onBeforeClose(this, ref cancel);
			if (cancel)
				return;
			if (SaveChanges is bool && (bool)SaveChanges && !readOnly)
				save(path);
			app.Documents.list.Remove(this);
			if (app.active == this)
				app.active = app.Documents.list.Count > 0 ? app.Documents.list[0] : null;
			window.destroy();
		}
		/// <summary>
		/// Prints the document's lines on the default printer, or to OutputFileName with PrintToFile.
		/// </summary>
		public void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName,
			ref object From, ref object To, ref object Item, ref object Copies, ref object Pages, ref object PageType,
			ref object PrintToFile, ref object Collate, ref object ActivePrinterMacGX, ref object ManualDuplexPrint,
			ref object PrintZoomColumn, ref object PrintZoomRow, ref object PrintZoomPaperWidth, ref object PrintZoomPaperHeight)
		{
			string[] text = lines();
			int next = 0;
			using (PrintDocument pd = new PrintDocument())
			using (Font font = new Font(FontFamily.GenericSansSerif, 11f))
			{
				pd.DocumentName = Name;
				if (PrintToFile is bool && (bool)PrintToFile && OutputFileName is string)
				{
					pd.PrinterSettings.PrintToFile = true;
					pd.PrinterSettings.PrintFileName = (string)OutputFileName;
				}
				if (Copies is int)
					pd.PrinterSettings.Copies = (short)(int)Copies;
				pd.PrintPage += delegate(object sender, PrintPageEventArgs e)
				{
					float y = e.MarginBounds.Top;
					float h = font.GetHeight(e.Graphics);
					while (next < text.Length && y + h <= e.MarginBounds.Bottom)
					{
						e.Graphics.DrawString(text[next++], font, Brushes.Black, e.MarginBounds.Left, y);
						y += h;
					}
					e.HasMorePages = next < text.Length;
				};
				pd.Print();
			}
		}
	}
}
