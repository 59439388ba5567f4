/*
 * Hosts a running Word instance inside a WinForms user control through COM interop and Win32
 * window calls, and exposes it to the CyvoLix host as a performer with properties, events and
 * numbered methods. Setting the File property in run mode calls openFile. openFile starts Word,
 * opens the document, briefly retitles Word's window so EnumWindows can find it, hides toolbars,
 * reparents the window into the control and sizes it, and the control's Resize event keeps that
 * size in step. The merge and grid methods first call prepareMerge, which copies the File document
 * to a work file and reopens the copy, so their edits land in that copy. The flag bMergePrepared
 * records this, and openFile clears it. The static constructor builds one shared set of property,
 * event and method tables and UI texts for all instances, while each instance keeps its own
 * property descriptors and event objects. OnClosing restores the hidden toolbars, saves and closes
 * documents, and quits Word.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Data = System.Data;

using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;

using CyvoLix;

namespace EPWord10
{
	[Serializable()]
	public partial class Word10 : System.Windows.Forms.UserControl, CyvoLix.IPerformer, CyvoLix.Iepid,
		CyvoLix.IProperties, System.Runtime.Serialization.ISerializable, CyvoLix.IUIResource
	{
        /// <summary>
        /// Win32 SetWindowPos flag values and insert-after handle values; setWordSize combines
        /// several of the flags into one mask.
        /// </summary>
        public const int SWP_NOZORDER		  = 4;
        public const int SWP_SHOWWINDOW		  = 64;
        public const int HWND_TOP		      = 0;
        public const int HWND_BOTTOM		  = 1;
        public const int SWP_ASYNCWINDOWPOS	  = 16384;
        public const int SWP_HIDEWINDOW		  = 128;
        public const int SWP_NOACTIVATE		  = 16;
        public const int SWP_NOMOVE		      = 2;
        public const int SWP_NOSENDCHANGING   = 1024;
        public const int SWP_NOREDRAW         = 8;
        public const int SWP_NOOWNERZORDER    = 512;
        public const int SWP_NOCOPYBITS       = 256;
        public const int SWP_DEFERERASE       = 8192;
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The Word application, created lazily by CreateWordAppObject and set back to null when
		/// Word raises Quit or when closeWord runs.
		/// </summary>
		private Word.ApplicationClass WordApp = null;
		/// <summary>
		/// The document currently shown in the control; openFile sets it, onDocClose repoints it,
		/// and closeDoc clears it.
		/// </summary>
		private Word.Document aDoc = null;
		/// <summary>
		/// Top-level Word window found by FindWordHandle; it stays IntPtr.Zero until a document has
		/// been opened, and Word10_Resize checks it before resizing.
		/// </summary>
		private IntPtr wordHandle = IntPtr.Zero;
		/// <summary>
		/// True once prepareMerge has copied File to the work file and opened that copy; openFile
		/// resets it on entry, so any other open forces the next merge to copy again.
		/// </summary>
		private bool bMergePrepared = false;

		/// <summary>
		/// Version number reported by the Version property.
		/// </summary>
		private const short VERSION = 1;
		/// <summary>
		/// Method IDs used by DO, and also indices into objMethods and the method UI texts, so they
		/// must run 0 to MethodCount-1 with no gaps.
		/// </summary>
		private const int IDM_SetProp = 0;
		private const int IDM_OpenFile = 1;
		private const int IDM_SaveFile = 2;
		private const int IDM_Print = 3;
		private const int IDM_MergeField = 4;
		private const int IDM_MergeQuote = 5;
		private const int IDM_SetCellPic = 6;
		private const int IDM_SetCellTxt = 7;
		private const int IDM_CopyGrid = 8;
		private const int IDM_ReloadFile = 9;
		private const int IDM_AssignActs = 10;
		/// <summary>
		/// Sizes objMethods and both method text tables; InitUIRes reads every slot, so each ID
		/// below this count must get a clsMethod.
		/// </summary>
		private const int MethodCount = 11;

		//	Event handlers
		private int nParentID = 0;
        /// <summary>
        /// Sizes EPevents, EventNames and EventDescs; initEvents and initMethodEventNames fill
        /// exactly five slots.
        /// </summary>
        private static Int16 eventCount = 5;
		/// <summary>
		/// Per-instance event objects indexed by event index; getEventByID and getEventByIndex
		/// return entries from here.
		/// </summary>
		private CyvoLix.IEvent[] EPevents = new CyvoLix.IEvent[eventCount];
		private static string[] EventNames;
		private static string[] EventDescs;

		/// <summary>
		/// The constructor arguments 0 to 4 match the slots these objects take in EPevents.
		/// </summary>
		private CyvoLix.clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
		private CyvoLix.clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
		private CyvoLix.clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
		private CyvoLix.clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
		private CyvoLix.clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);

		//	Method handlers
		private static CyvoLix.clsMethod[] objMethods;

		/// <summary>
		/// Default type name and description that InitUIRes passes into objUIType.
		/// </summary>
		private static string TYPENAME = "Word";
		private static string sDesc = "Word document";
		/// <summary>
		/// Designer group owner, stored for the host and returned through IPerformer.GroupOwner.
		/// </summary>
		private CyvoLix.IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Icon loaded once from resources; instImg, when set, overrides it for this instance only.
		/// </summary>
		private static Image DefImg;
		private Image instImg = null;
		private int nID = 0;
		/// <summary>
		/// Dirty flag exposed as Changed; only design mode ever sets it.
		/// </summary>
		private bool bDirty = false;

        /// <summary>
        /// English property names and descriptions, indexed by the ID_ constants; InitUIRes uses
        /// them as the UI text defaults.
        /// </summary>
        private static string[] PROPNames;
        private static string[] PROPDescs;
        public const short ID_Name            = 0;
        public const short ID_Left            = 1;
        public const short ID_Top             = 2;
        public const short ID_Width           = 3;
        public const short ID_Height          = 4;
        public const short ID_Visible         = 5;
        public const short ID_Enabled         = 6;
        public const short ID_TabOrder        = 7;
        public const short ID_Cursor          = 8;
        public const short ID_File            = 9;
        public const short ID_WorkFile        = 10;
        public const short ID_DataBind        = 11;
        /// <summary>
        /// Must be one more than the highest ID_ constant, because it sizes propDescs and the
        /// property text tables.
        /// </summary>
        private const short PropertyCount     = 12;
        /// <summary>
        /// Category number passed to every clsUIMessages that InitUIRes creates.
        /// </summary>
        private const ushort CatID            = 38;

        /// <summary>
        /// Per-instance property descriptors holding the current values; initPropertyTypes fills
        /// all twelve before anything else reads them.
        /// </summary>
        private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
        /// <summary>
        /// Localized text tables, one per kind of text; InitUIRes creates them and GetUITexts hands
        /// them out in a fixed order.
        /// </summary>
        private static clsUIMessages objUIType;
        private static clsUIMessages objUIProperty;
        private static clsUIMessages objUIPropertyDesc;
        private static clsUIMessages objUIEvent;
        private static clsUIMessages objUIEventDesc;
        private static clsUIMessages objUIMethod;
        private static clsUIMessages objUIMethodDesc;

		/// <summary>
		/// Order matters: the arrays must be allocated and filled by initPropertyNames and
		/// initMethodEventNames before InitUIRes, which reads PROPNames, EventNames and
		/// objMethods[i].MethodName.
		/// </summary>
		static Word10()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Word10));
			DefImg = (System.Drawing.Image)(resources.GetObject("picWord.Image"));
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			objMethods = new CyvoLix.clsMethod[MethodCount];
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		// Constructor
		public Word10()
		{
			// The serialization constructor calls Init too, so both construction paths set up
			// descriptors and events the same way.
			Init();
		}
		/// <summary>
		/// Starts Word on first use, following its documents closing (onDocClose) and Word quitting
		/// (onWordQuit).
		/// </summary>
		private void CreateWordAppObject()
		{
			// The null guard creates Word and attaches its two handlers once per Word lifetime;
			// after onWordQuit clears WordApp, the next open starts a fresh instance and attaches
			// them again.
			if (WordApp == null)
			{
				WordApp = new Word.ApplicationClass();
				WordApp.DocumentBeforeClose += new Word.ApplicationEvents3_DocumentBeforeCloseEventHandler(onDocClose);
				WordApp.ApplicationEvents3_Event_Quit += new Word.ApplicationEvents3_QuitEventHandler(onWordQuit);
			}
		}
		/// <summary>
		/// Tells the host which extra assembly must ship with this control.
		/// </summary>
		public string DistributionFiles()
		{
			return "Interop.Word.dll";
		}
		private void Init()
		{
			// initPropertyTypes must come before any property access because the indexer and
			// OnPropertyChange read propDescs directly.
			InitializeComponent();
			initPropertyTypes();
			initEvents();
		}
        /// <summary>
        /// Only designer components are disposed here; Word itself is shut down through OnClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Subscribing to Resize keeps the embedded Word window matched to the control's size.
        /// </summary>
        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Name = "Word10";
            this.Resize += new System.EventHandler(this.Word10_Resize);
        }
        /// <summary>
        /// EnumWindows calls the callback once for each top-level window until the callback returns
        /// false; the second argument is passed through to the callback as lParam.
        /// </summary>
        [DllImport("user32.Dll")]
		public static extern int EnumWindows(IECallBack x, int y);

		[DllImport("User32.Dll")]
		public static extern void GetWindowText(int h, StringBuilder s, int nMaxCount);

		[DllImport("User32.Dll")]
		public static extern void GetClassName(int h, StringBuilder s, int nMaxCount);

		[DllImport("User32.Dll")]
		public static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// Makes Word's top-level window a child of this control, which is what embeds it.
		/// </summary>
		[DllImport("User32.Dll")]
		public static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("User32.Dll")]
		public static extern Int32 SetWindowPos(IntPtr hwnd, IntPtr hWndInsertAfter,
			Int32 x, Int32 y, Int32 cx, Int32 cy, Int32 wFlags);

		/// <summary>
		/// Fills the buffer with the user's temp directory; prepareMerge uses it as the last place
		/// for the merge copy.
		/// </summary>
		[DllImport("kernel32.Dll")]
		public static extern Int32 GetTempPath(Int32 nBufferLength, StringBuilder lpBuffer);
		/// <summary>
		/// Writes the grid's visible columns into table nTable starting at the 1-based cell (nRow,
		/// nCol). Headers go on row nRow and data rows go below it. The source is the DataSource as
		/// a DataTable, or else the first table of a DataSet; any other source writes nothing, as
		/// does a table index beyond the document's tables.
		/// </summary>
		public void CopyDataGrid(System.Windows.Forms.DataGrid dg, int nTable, int nRow, int nCol)
		{
			try
			{
				Data.DataTable tbl = dg.DataSource as Data.DataTable;
				if (tbl == null)
				{
					Data.DataSet ds = dg.DataSource as Data.DataSet;
					if (ds != null)
					{
						if (ds.Tables.Count > 0)
							tbl = ds.Tables[0];
					}
				}
				if (tbl != null)
				{
					if (nTable <= aDoc.Tables.Count)
					{
						// Running prepareMerge first means the writes go into the work copy, not
						// the File document.
						if (prepareMerge())
						{
							int i, j;
							int k;
							j = 0;
							k = 0;
							object Order = Missing.Value;
							// The last row written is nRow + row count. For example, nRow 2 with 3
							// data rows puts the header on row 2 and data on rows 3 to 5, so 5
							// rows are needed.
							k = nRow + tbl.Rows.Count;
							// Each pass adds one row, using the current last row as the position
							// argument, until the Word table has k rows.
							while (k > aDoc.Tables.Item(nTable).Rows.Count)
							{
								Order = aDoc.Tables.Item(nTable).Rows.Item(aDoc.Tables.Item(nTable).Rows.Count);
								aDoc.Tables.Item(nTable).Rows.Add(ref Order);
							}
							k = 0;
							DataGridTableStyle dt = dg.TableStyles[0];
							// Only columns with a positive width count, and the same test in both
							// write loops keeps the output columns contiguous.
							for (i=0; i<dt.GridColumnStyles.Count; i++)
							{
								if (dt.GridColumnStyles[i].Width > 0)
									k ++;
							}
							// The needed column count is k + nCol - 1. For example, 3 visible
							// columns starting at nCol 2 fill columns 2 to 4, so 4 are needed.
							while (k + nCol - 1 > aDoc.Tables.Item(nTable).Columns.Count)
							{
								Order = aDoc.Tables.Item(nTable).Columns.Item(aDoc.Tables.Item(nTable).Columns.Count);
								aDoc.Tables.Item(nTable).Columns.Add(ref Order);
							}

							for (i=0; i<dt.GridColumnStyles.Count; i++)
							{
								if (dt.GridColumnStyles[i].Width > 0)
								{
									// Text is written by selecting the cell and replacing the
									// application's selection, which moves Word's cursor each
									// time.
									Word.Cell oCell = aDoc.Tables.Item(nTable).Cell(nRow, nCol + j);
									oCell.Select();
									WordApp.Selection.Text = dt.GridColumnStyles[i].HeaderText;
									j ++;
								}
							}
							// Data row k goes to document row nRow + k + 1, one below the header.
							for (k=0; k<tbl.Rows.Count; k++)
							{
								j = 0;
								for (i=0; i<dt.GridColumnStyles.Count; i++)
								{
									if (dt.GridColumnStyles[i].Width > 0)
									{
										object o;
										Word.Cell oCell = aDoc.Tables.Item(nTable).Cell(nRow + k + 1, nCol + j);
										oCell.Select();
										// Data is read from the column the style shows.
										o = tbl.Rows[k][dt.GridColumnStyles[i].MappingName];
										// Null and DBNull write an empty string, so old text in
										// that cell is replaced as well.
										if (o == null || o == System.DBNull.Value)
											WordApp.Selection.Text = "";
										else
											WordApp.Selection.Text = o.ToString();
										j ++;
									}
								}
							}
						}
					}
				}
			} 
			catch (Exception e)
			{
				// Errors are reported through the host's NotifyException rather than thrown to the
				// caller.
				CyvoLix.clsAppGlobals.NotifyException(this, e);
			}
		}
		/// <summary>
		/// Table, row and column are 1-based Word indices. This writes into whatever document is
		/// open and does not call prepareMerge.
		/// </summary>
		public void SetCellText(int nTable, int nRow, int nCol, string sText)
		{
			try
			{
				Word.Cell oCell = aDoc.Tables.Item(nTable).Cell(nRow, nCol);
				oCell.Select();
				WordApp.Selection.Text = sText;
			} 
			catch (Exception e)
			{
				CyvoLix.clsAppGlobals.NotifyException(this, e);
			}
		}
		/// <summary>
		/// The picture is embedded rather than linked (LinkToFile false, SaveWithDocument true) and
		/// inserted inline at the selected cell.
		/// </summary>
		public void SetPictureToCell(int nTable, int nRow, int nCol, string sFile)
		{
			try
			{
				object oMissing = Missing.Value;
				object oLinkToFile = false;
				object oSaveWithDocument = true;
				Word.Cell oCell = aDoc.Tables.Item(nTable).Cell(nRow, nCol);
				oCell.Select();
				WordApp.Selection.InlineShapes.AddPicture(sFile, ref oLinkToFile, ref oSaveWithDocument, ref oMissing);
			} 
			catch (Exception e)
			{
				CyvoLix.clsAppGlobals.NotifyException(this, e);
			}
		}

		/// <summary>
		/// Handles Word's DocumentBeforeClose event by pointing aDoc at the first document in
		/// Word's collection, or clearing it when the collection is empty; Cancel is left
		/// untouched, so the close proceeds.
		/// </summary>
		private void onDocClose(Word.Document doc, ref bool Cancel)
		{
			if (WordApp != null)
			{
				if (WordApp.Documents.Count > 0)
				{
					try
					{
						object oIndex = 1;
						aDoc = WordApp.Documents.Item(ref oIndex);
					} 
					catch(Exception e)
					{
						CyvoLix.clsAppGlobals.NotifyException(this, e);
					}
				}
				else
					aDoc = null;
			}
		}
		/// <summary>
		/// Passes this control's handle as lParam and lets EnumWindowCallBack store the matching
		/// window; if no title matches, wordHandle keeps its previous value.
		/// </summary>
		public void FindWordHandle()
		{
			textBoxHandle = base.Handle;
			EnumWindows(new IECallBack(this.EnumWindowCallBack), (int)textBoxHandle);
		}
        /// <summary>
        /// Scratch state written by EnumWindowCallBack on every window it visits.
        /// </summary>
        private IntPtr textBoxHandle;
        private IntPtr windowHandle;
        StringBuilder sb;
        StringBuilder sbc;
		/// <summary>
		/// Returns false to stop enumeration at the first window whose title starts with the marker
		/// caption that openFile set moments earlier; returns true to keep searching.
		/// </summary>
		private bool EnumWindowCallBack(int hwnd, int lParam)
		{
			windowHandle = (IntPtr)hwnd;
			textBoxHandle = (IntPtr)lParam;
			
			UserControl ctl = (UserControl)UserControl.FromHandle(textBoxHandle);
			sb = new StringBuilder(1024);
			sbc = new StringBuilder(256);

			GetClassName(hwnd, sbc, sbc.Capacity);
			GetWindowText((int)windowHandle, sb, sb.Capacity);
			string s = sb.ToString();
			if (s.IndexOf("IdentifyME") == 0)
			{
				wordHandle = windowHandle;
				return false;
			}
			else
				return true;
		}

		/// <summary>
		/// Handles Word's Quit event so the next CreateWordAppObject call starts a new Word
		/// instance instead of using a dead one.
		/// </summary>
		private void onWordQuit()
		{
			WordApp = null;
		}
		/// <summary>
		/// Returns true without work when the copy is already open. Otherwise it saves and closes
		/// everything, copies File to a work file, stores that path in WorkFile, and opens it. It
		/// returns false when File is empty or missing, or when no copy succeeds. Example with an
		/// empty WorkFile: File C:\docs\letter.doc is copied to C:\docs\letter_merge.doc.
		/// </summary>
		private bool prepareMerge()
		{
			if (bMergePrepared)
				return true;
			closeDoc();
			bool bExisted = false;
			string sFile = CyvoLix.clsProperty.ToString(propDescs[ID_File].objProperty.getCoreValue());
            if (sFile.Length > 0)
                bExisted = System.IO.File.Exists(sFile);
			string sMergeFile = "";
			if (bExisted)
			{
				bExisted = false;
				string sDir = "";
				// Default copy name: the File base name plus _merge.doc.
				string sFName = System.IO.Path.GetFileNameWithoutExtension(sFile) + "_merge.doc";
				string sWorkFile = CyvoLix.clsProperty.ToString(propDescs[ID_WorkFile].objProperty.getCoreValue());
				// When WorkFile's directory exists, WorkFile's full path is used; when it does
				// not, the default name goes in File's own directory.
				if (sWorkFile.Length > 0)
				{
					sDir = System.IO.Path.GetDirectoryName(sWorkFile);
					if (!System.IO.Directory.Exists(sDir))
						sDir = "";
					else
						sFName = System.IO.Path.GetFileName(sWorkFile);
				}
                if (sDir.Length == 0)
				{
					sDir = System.IO.Path.GetDirectoryName(sFile);
					if (!System.IO.Directory.Exists(sDir))
						sDir = "";
				}
				if (sDir.Length > 0)
				{
					// Directory names such as C:\ already end in a backslash while C:\docs does
					// not, so one is added only when missing.
					if (sDir[sDir.Length - 1] != '\\')
						sDir += "\\";
					sMergeFile = sDir + sFName;
					try
					{
						// Overwrites an existing copy; a failed copy is swallowed so the temp
						// directory can be tried next.
						System.IO.File.Copy(sFile, sMergeFile, true);
						bExisted = true;
					}
					catch{}
				}
				// The temp fallback keeps sFName, so if WorkFile's directory existed but the copy
				// there failed, WorkFile's file name is reused under the temp path.
				if (!bExisted)
				{
					StringBuilder sb = new StringBuilder(300);
					GetTempPath(300, sb);
					sDir = sb.ToString();
					if (sDir[sDir.Length - 1] != '\\')
						sDir += "\\";
					sMergeFile = sDir + sFName;
					try
					{
						System.IO.File.Copy(sFile, sMergeFile, true);
						bExisted = true;
					}
					catch{}
				}
			}
			if (bExisted)
			{
				// The path is written straight to the descriptor, bypassing setProperty and
				// OnPropertyChange.
				propDescs[ID_WorkFile].objProperty.setProperty(sMergeFile);
                bMergePrepared = openFile(true);
			}
			return bMergePrepared;
		}
		/// <summary>
		/// Saves the open document in place; after a merge that is the work copy, not File.
		/// </summary>
		private void saveFile()
		{
			try
			{
				if (aDoc != null)
				{
					aDoc.Save();
				}
			} 
			catch (Exception e)
			{
				CyvoLix.clsAppGlobals.NotifyException(this, e);
			}
		}
		/// <summary>
		/// All eighteen PrintOut arguments are Missing, so Word prints with its current defaults.
		/// </summary>
		private void printFile()
		{
			try
			{
				if (aDoc != null)
				{
					object oMissing = Missing.Value;
					aDoc.PrintOut(ref oMissing, ref oMissing, ref oMissing, ref oMissing,
						ref oMissing, ref oMissing, ref oMissing, ref oMissing,
						ref oMissing, ref oMissing, ref oMissing, ref oMissing,
						ref oMissing, ref oMissing, ref oMissing, ref oMissing,
						ref oMissing, ref oMissing);
				}
			} 
			catch (Exception e)
			{
				CyvoLix.clsAppGlobals.NotifyException(this, e);
			}
		}
		/// <summary>
		/// Fills every MERGEFIELD in the work copy from the current row of the EPTable behind tbl.
		/// Nothing happens when the table, its current row or the open document is missing. Column
		/// lookups that fail, such as a field naming a column the row lacks, are skipped silently
		/// by the inner catch.
		/// </summary>
		private void mergeField(clsPerformer tbl)
		{
			try
			{
				if (tbl != null)
				{
					if (aDoc != null)
					{
						CyvoLix.EPTable et = tbl.Owner as CyvoLix.EPTable;
						if (et != null)
						{
							Data.DataRow row = et.CurrentRow;
							if (row != null)
							{
								if (prepareMerge())
								{
                                    string sValue;
                                    int i;
                                    int j = 1;
                                    int nCount = aDoc.Fields.Count;
                                    bool bFound, bByteArray;
                                    // Entry 14 of the table's properties is read as its FieldList;
                                    // it decides which columns count as DBDate.
                                    CyvoLix.FieldList fl = ((CyvoLix.IProperties)et)[14].objProperty.getCoreValue() as CyvoLix.FieldList;
                                    CyvoLix.EPField epf;
                                    string sPName;
                                    Word.Field f;
                                    while (j <= nCount)
                                    {
                                        bFound = false;
                                        f = aDoc.Fields.Item(j);
                                        if (f.Type == Word.WdFieldType.wdFieldMergeField)
                                        {
                                            // The column name is the field's result text without
                                            // its first and last character; for example «City»
                                            // gives City, and results of two characters or fewer
                                            // are ignored.
                                            sPName = f.Result.Text;
                                            if (sPName.Length > 2)
                                            {
                                                sPName = sPName.Substring(1, sPName.Length - 2);
                                                try
                                                {
                                                    object oValue = row[sPName];
                                                    if (oValue == System.DBNull.Value)
                                                        sValue = "";
                                                    else
                                                    {
                                                        bByteArray = false;
                                                        if (fl != null)
                                                        {
                                                            epf = fl[sPName];
                                                            if (epf != null)
                                                                bByteArray = (epf.OleDbType == Data.OleDb.OleDbType.DBDate);
                                                        }
                                                        sValue = CyvoLix.clsProperty.ToString(oValue);
                                                        // For DBDate columns only the text before the first
                                                        // space is kept, so a value shown as a date followed
                                                        // by a time keeps just the date part.
                                                        if (bByteArray)
                                                        {
                                                            i = sValue.IndexOf(' ');
                                                            if (i > 0)
                                                                sValue = sValue.Substring(0, i);
                                                        }
                                                    }
                                                    f.Select();
                                                    // Replacing the selected field with plain text
                                                    // removes the field from aDoc.Fields.
                                                    WordApp.Selection.Text = sValue;
                                                    bFound = true;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        // When a replacement shrank the collection, j stays put
                                        // because the next field has moved into slot j. For
                                        // example, with 3 fields, replacing field 1 leaves 2 and
                                        // field 1 is read again. Otherwise j advances.
                                        if (bFound && nCount != aDoc.Fields.Count)
                                            nCount = aDoc.Fields.Count;
                                        else
                                            j++;
                                    }
                                }
							}
						}
					}
				}
			} 
			catch (Exception e)
			{
				CyvoLix.clsAppGlobals.NotifyException(this, e);
			}
		}
        /// <summary>
        /// Uses the first table of the EPTable's DataSet as name and value pairs: column 0 is a
        /// QUOTE field's result text and column 1 is the replacement. Every QUOTE field whose
        /// result equals the name exactly is replaced, and the table must have at least two
        /// columns. Each row rescans all fields.
        /// </summary>
        private void mergeQuoteField(clsPerformer tbl)
		{
			try
			{
				if (tbl != null)
				{
					CyvoLix.EPTable et = tbl.Owner as CyvoLix.EPTable;
					if (et != null)
					{
						Data.DataSet ds = et.DS;
						if (ds != null)
						{
							if (ds.Tables[0].Columns.Count > 1)
							{
								if (prepareMerge())
								{
									for (int i=0; i<ds.Tables[0].Rows.Count; i++)
									{
										// Rows with a null or empty name are skipped; a DBNull
										// value writes an empty string.
										if (ds.Tables[0].Rows[i][0] != System.DBNull.Value)
										{
											string sValue;
											string sPName = CyvoLix.clsProperty.ToString(ds.Tables[0].Rows[i][0]);
											if (sPName.Length > 0)
											{
												if (ds.Tables[0].Rows[i][1] == System.DBNull.Value)
													sValue = "";
												else
													sValue = CyvoLix.clsProperty.ToString(ds.Tables[0].Rows[i][1]);
												int j = 1;
												int nCount = aDoc.Fields.Count;
												bool bFound;
												while (j <= nCount)
												{
													Word.Field f = aDoc.Fields.Item(j);
													bFound = false;
													if (f.Type == Word.WdFieldType.wdFieldQuote && sPName == f.Result.Text)
													{
														f.Select();
														WordApp.Selection.Text = sValue;
														bFound = true;
													}
													// Uses the same shrinking-collection rule as
													// mergeField, so adjacent matching fields are all
													// replaced.
													if (bFound && nCount != aDoc.Fields.Count)
														nCount = aDoc.Fields.Count;
													else
														j ++;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			} 
			catch (Exception e)
			{
				CyvoLix.clsAppGlobals.NotifyException(this, e);
			}
		}
		/// <summary>
		/// Opens WorkFile when bForMerge is true and File otherwise, into the embedded Word window,
		/// and returns whether a document was opened. Any open document is first closed with
		/// SaveChanges true. If the target file does not exist, the method returns false with
		/// nothing open.
		/// </summary>
		private bool openFile(bool bForMerge)
		{
			try
			{
				bMergePrepared = false;
				object oFalse = false;
				object oTrue = true;
				object oMissing = Missing.Value;

				if (aDoc != null)
				{
					aDoc.Close(ref oTrue, ref oMissing, ref oMissing);
					aDoc = null;
				}

				object oFileName;
				if (bForMerge)
					oFileName = propDescs[ID_WorkFile].objProperty.getCoreValue();
				else
					oFileName = propDescs[ID_File].objProperty.getCoreValue();
				bool bExisted = false;
				if (oFileName != null)
				{
					string sFileName = oFileName.ToString();
					bExisted = System.IO.File.Exists(sFileName);
				}
				if (bExisted)
				{
					CreateWordAppObject();
					WordApp.Visible = true;

					bExisted = false;
					try
					{
						// Documents.Open is tried first; if it throws, Open2000 and then OpenOld,
						// which take fewer arguments, are tried in turn, each failure being
						// swallowed.
						aDoc = WordApp.Documents.Open(ref oFileName,
							ref oMissing /*oConfirmConv*/, ref oFalse /*oReadOnly*/, ref oMissing /*oAddToRecentFiles*/,
							ref oMissing /*oPasswordDocument*/, ref oMissing /*oPasswordTemplate*/,
							ref oMissing /*oRevert*/, ref oMissing /*oWritePasswordDocument*/, ref oMissing /*oWritePasswordTemplate*/,
							ref oMissing /*oFormat*/, ref oMissing /*oEnconding*/, ref oTrue /*oVisible*/,
							ref oMissing, ref oMissing, ref oMissing);
						bExisted = true;
					}
					catch
					{
					}
					if (!bExisted)
					{
						try
						{
							aDoc = WordApp.Documents.Open2000(ref oFileName,
								ref oMissing /*oConfirmConv*/, ref oFalse /*oReadOnly*/, ref oMissing /*oAddToRecentFiles*/,
								ref oMissing /*oPasswordDocument*/, ref oMissing /*oPasswordTemplate*/,
								ref oMissing /*oRevert*/, ref oMissing /*oWritePasswordDocument*/, ref oMissing /*oWritePasswordTemplate*/,
								ref oMissing /*oFormat*/, ref oMissing /*oEnconding*/, ref oTrue /*oVisible*/);
							bExisted = true;
						}
						catch
						{
						}
					}
					if (!bExisted)
					{
						try
						{
							aDoc = WordApp.Documents.OpenOld( ref oFileName,
								ref oMissing /*oConfirmConv*/, ref oFalse /*oReadOnly*/, ref oMissing /*oAddToRecentFiles*/,
								ref oMissing /*oPasswordDocument*/, ref oMissing /*oPasswordTemplate*/,
								ref oMissing /*oRevert*/, ref oMissing /*oWritePasswordDocument*/, ref oMissing /*oWritePasswordTemplate*/,
								ref oMissing /*oFormat*/, ref oMissing /*oEnconding*/);
							bExisted = true;
						}
						catch
						{
						}
					}
					if (bExisted)
					{
						// DoEvents before and after ShowMe lets pending window messages run before
						// the caption is changed.
						Application.DoEvents();
						WordApp.ShowMe();
						Application.DoEvents();

						string oldCaption = "";
						// Sleeps one second before each read and tries up to ten times, waiting
						// until the document window reports a caption.
						for (int i=0; oldCaption.Length == 0 && i<10; i ++)
						{
							try
							{
								System.Threading.Thread.Sleep(1000);
								oldCaption = aDoc.ActiveWindow.Caption;
							}
							catch {}
						}
						// The caption is swapped to a marker only long enough for FindWordHandle
						// to find the window, then restored.
						WordApp.ActiveWindow.Caption = "IdentifyME";
						FindWordHandle();
						WordApp.ActiveWindow.Caption = oldCaption;
						try
						{
							// Rulers, page boundaries and several command bars are hidden so only
							// the document area shows; those in try blocks may not be available
							// and are skipped on failure.
							WordApp.ActiveWindow.ActivePane.DisplayRulers = false;
						}
						catch {}
						WordApp.CommandBars["Standard"].Visible = false;
						WordApp.CommandBars["Formatting"].Visible = false;
						try
						{
							WordApp.ActiveWindow.View.DisplayPageBoundaries = false;
						}
						catch {}
						
						WordApp.CommandBars["Control Toolbox"].Visible = false;
						try
						{
							WordApp.CommandBars["Exit Design Mode"].Visible = false;
						}
						catch {}
						// Embedding must follow FindWordHandle, since wordHandle is only valid
						// after it.
						SetParent(wordHandle, base.Handle);
						setWordSize();
					}
				}
				return bExisted;
			} 
			catch (Exception e)
			{
				CyvoLix.clsAppGlobals.NotifyException(this, e);
			}
			return false;
		}
		/// <summary>
		/// Moves Word to (-3, -30) and makes it 9 pixels wider and 36 taller than the control,
		/// pushing its frame and title bar outside the visible area. For example, a 400 by 300
		/// control gets a 409 by 336 window ending 6 pixels past the right and bottom edges. The
		/// flags keep the z-order, skip activation and post the change asynchronously.
		/// </summary>
		private void setWordSize()
		{
			const int ypad = 36;
				SetWindowPos(wordHandle, IntPtr.Zero, -3, -30,
					this.Width + 9, this.Height + ypad,
					SWP_ASYNCWINDOWPOS | SWP_DEFERERASE | SWP_NOSENDCHANGING | SWP_NOOWNERZORDER |
					SWP_NOCOPYBITS | SWP_NOACTIVATE | SWP_NOREDRAW | SWP_NOZORDER);
		}
		/// <summary>
		/// Nothing to size until openFile has found and embedded the Word window.
		/// </summary>
		private void Word10_Resize(object sender, System.EventArgs e)
		{
			if (wordHandle != IntPtr.Zero)
				setWordSize();
		}
		/// <summary>
		/// Turns rulers and the Standard and Formatting bars back on before closing documents; this
		/// runs only when Word still has documents open.
		/// </summary>
		private void restoreSettings()
		{
			if (WordApp != null)
			{
				try
				{
                    if (WordApp.Documents.Count > 0)
					{
						try 
						{
							WordApp.ActiveWindow.ActivePane.DisplayRulers = true;
						}
						catch {}
						WordApp.CommandBars["Standard"].Visible = true;
						WordApp.CommandBars["Formatting"].Visible = true;
                        closeDoc();
					}
				} 
				catch (Exception e)
				{
					CyvoLix.clsAppGlobals.NotifyException(this, e);
				}
			}
		}
		/// <summary>
		/// Saves aDoc and pauses 100 ms before closing it without another save. It then collects
		/// every remaining document before closing any, so indexing is not affected as the
		/// collection shrinks. Those are closed without saving. Exceptions propagate to the
		/// caller's handler.
		/// </summary>
		private void closeDoc()
		{
			object oMissing = Missing.Value;
			object oFalse = false;

			if (aDoc != null)
			{
			    aDoc.Save();
                System.Threading.Thread.Sleep(100);
				aDoc.Close(ref oFalse, ref oMissing, ref oMissing);
				aDoc = null;
			}
			if (WordApp != null)
			{
				Word.Document[] docs = new Word.Document[WordApp.Documents.Count];
				for (int i=0; i<WordApp.Documents.Count; i ++)
				{
					object oi = i + 1;
					docs[i] = WordApp.Documents.Item(ref oi);
				}
				for (int i=0; i<docs.Length; i++)
				{
					docs[i].Close(ref oFalse, ref oMissing, ref oMissing);
				}
			}
		}
		/// <summary>
		/// Quits Word without saving; WordApp is cleared even if Quit throws.
		/// </summary>
		private void closeWord()
		{
			if (WordApp != null)
			{
				try
				{
					object oMissing = Missing.Value;
					object oFalse = false;

					WordApp.Quit(ref oFalse, ref oMissing, ref oMissing);
				} 
				catch (Exception e)
				{
					CyvoLix.clsAppGlobals.NotifyException(this, e);
				}
				WordApp = null;
			}
		}
		/// <summary>
		/// Public so DataBindings can target it; the setter goes through setProperty, so in run
		/// mode a changed value opens the new file.
		/// </summary>
		public string Filename
		{
			get
			{
				return CyvoLix.clsProperty.ToString(propDescs[ID_File].objProperty.getCoreValue());
			}
			set
			{
				((IProperties)this).setProperty(ID_File, null, value);
			}
		}

		#region IPerformer Members
		/// <summary>
		/// Parent identifier stored for the host.
		/// </summary>
		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}

		CyvoLix.IEPUIDesigner CyvoLix.IPerformer.GroupOwner
		{
			get
			{
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}
		}

		/// <summary>
		/// Replays OnPropertyChange for every property except Name (index 0), so loaded values are
		/// applied to the control: position and size, plus in run mode visibility, cursor, binding
		/// and opening File.
		/// </summary>
		public void OnDeserialize()
		{
            CyvoLix.IPerformer ep = this;
            bool bRld = false;
            for (int i = 1; i < PropertyCount; i++)
                ((IProperties)ep).OnPropertyChange(i, null, ref bRld);
		}

		/// <summary>
		/// Unknown IDs map to -1 and return null; known ones return the localized event name.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventNames.Length)
                return CyvoLix.clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);

			return null;
		}

		/// <summary>
		/// Toolbars are restored while Word is still running, and only then is it quit.
		/// </summary>
		public void OnClosing()
		{
			restoreSettings();
			closeWord();
		}

		/// <summary>
		/// Re-runs the File handler, which in run mode reopens the document.
		/// </summary>
		public void OnLanguageChange()
		{
			bool dummy = false;
			((IProperties)this).OnPropertyChange(ID_File, null, ref dummy);
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventDescs.Length)
                return CyvoLix.clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);

			return null;
		}

		public void OnSetMethodParameter(CyvoLix.clsMethod Method)
		{
		}

		public object getRunData( string dataName )
		{
			return null;
		}

		/// <summary>
		/// Writes the instance name into the Name descriptor directly, without running
		/// OnPropertyChange.
		/// </summary>
		public void setDefault()
		{
			string name = ((CyvoLix.Iepid)this).InstanceName;

            propDescs[ID_Name].objProperty.setProperty(name);
        }

		public DialogResult SetActionParameters(CyvoLix.clsMethod Method, CyvoLix.clsAction objAct)
		{
			return DialogResult.None;
		}

		public void OnRebindData()
		{
		}

		public short Version
		{
			get
			{
				return VERSION;
			}
		}

		public int getEventCount()
		{
			return eventCount;
		}

		/// <summary>
		/// Returns null for any ID that EventIDtoIndex does not map.
		/// </summary>
		public CyvoLix.IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
            if (index >= 0 && index < EPevents.Length)
                return EPevents[index];

			return null;
		}

		/// <summary>
		/// Reported count matches the objMethods table size.
		/// </summary>
		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// Runs a method by its ID, reading parameters in the order initMethodEventNames declared
		/// them. For the cell and grid methods, parameter 0 is the content or grid, and 1, 2 and 3
		/// are table, row and column; a null at any position silently skips the call. Unknown IDs
		/// do nothing.
		/// </summary>
		public void DO(CyvoLix.clsAction objAction, object sender, CyvoLix.EPSTDEventArgs e)
		{
            string sValue;
			switch (objAction.nMethodID)
			{
				case IDM_SetProp:
					CyvoLix.clsPropPerformerProp ppp = objAction.methodParams[0] as CyvoLix.clsPropPerformerProp;
                    CyvoLix.clsPerformerProp pv = objAction.methodParams[0].getValue() as CyvoLix.clsPerformerProp;
					if (pv != null && ppp != null)
					{
                        // Goes through setProperty, so OnPropertyChange runs only when the stored
                        // value actually changes; the value is read with the property's
                        // AdditionalID as key.
                        setProperty(pv.PropertyID, pv.AdditionalID,
                                    objAction.methodParams[1].getCoreValue(pv.AdditionalID));
					}
					break;
				case IDM_OpenFile:
					sValue = objAction.methodParams[0].getCoreValue() as string;
					// A non-string or empty path is ignored.
					if (sValue != null && sValue.Length > 0)
					{
						setProperty(ID_File, null, sValue);
                    }
					break;
				case IDM_SaveFile:
					saveFile();
					break;
				case IDM_Print:
					printFile();
					break;
				case IDM_MergeField:
					CyvoLix.clsPerformer tbl = objAction.methodParams[0].getCoreValue() as CyvoLix.clsPerformer;
					mergeField(tbl);
					break;
				case IDM_MergeQuote:
					tbl = objAction.methodParams[0].getCoreValue() as CyvoLix.clsPerformer;
					mergeQuoteField(tbl);
					break;
				case IDM_SetCellPic:
					object o0 = objAction.methodParams[0].getCoreValue();
					if (o0 != null)
					{
						sValue = o0.ToString();
						// The picture path must be non-empty, whereas CellText below accepts an
						// empty string and so can clear a cell.
						if (sValue.Length > 0)
						{
							object o1 = objAction.methodParams[1].getCoreValue();
							if (o1 != null)
							{
								int nTable = CyvoLix.clsProperty.ToInt(o1);
								o1 = objAction.methodParams[2].getCoreValue();
								if (o1 != null)
								{
									int nRow = CyvoLix.clsProperty.ToInt(o1);
									o1 = objAction.methodParams[3].getCoreValue();
									if (o1 != null)
									{
										int nCol = CyvoLix.clsProperty.ToInt(o1);
										SetPictureToCell(nTable, nRow, nCol, sValue);
									}
								}
							}
						}
					}
					break;
				case IDM_SetCellTxt:
					object o = objAction.methodParams[0].getCoreValue();
					if (o != null)
					{
						sValue = o.ToString();
						object oi = objAction.methodParams[1].getCoreValue();
						if (oi != null)
						{
							int nTable = CyvoLix.clsProperty.ToInt(oi);
							oi = objAction.methodParams[2].getCoreValue();
							if (oi != null)
							{
								int nRow = CyvoLix.clsProperty.ToInt(oi);
								oi = objAction.methodParams[3].getCoreValue();
								if (oi != null)
								{
									int nCol = CyvoLix.clsProperty.ToInt(oi);
									SetCellText(nTable, nRow, nCol, sValue);
								}
							}
						}
					}
					break;
				case IDM_CopyGrid:
					CyvoLix.clsPerformer cep = objAction.methodParams[0].getCoreValue() as CyvoLix.clsPerformer;
					if (cep != null)
					{
						System.Windows.Forms.DataGrid dg = cep.Owner as System.Windows.Forms.DataGrid;
						if (dg != null)
						{
							object orow, ocol, otable;
							int nRow, nCol, nTable;
							otable = objAction.methodParams[1].getCoreValue();
							if (otable != null)
							{
								nTable = CyvoLix.clsProperty.ToInt(otable);
								orow = objAction.methodParams[2].getCoreValue();
								if (orow != null)
								{
									nRow = CyvoLix.clsProperty.ToInt(orow);
									ocol = objAction.methodParams[3].getCoreValue();
									if (ocol != null)
									{
										nCol = CyvoLix.clsProperty.ToInt(ocol);
										CopyDataGrid(dg, nTable, nRow, nCol);
									}
								}
							}
						}
					}
					break;
				case IDM_ReloadFile:
					// Reopens File rather than WorkFile, which also clears the merge state.
					openFile(false);
					break;
                case IDM_AssignActs:
                    CyvoLix.clsEventID id = objAction.methodParams[0].getCoreValue() as CyvoLix.clsEventID;
                    if (id != null)
                    {
                        CyvoLix.clsPerformerActions pa = objAction.methodParams[1].getCoreValue() as CyvoLix.clsPerformerActions;
                        if (pa != null)
                        {
                            CyvoLix.IEvent evt = ((CyvoLix.IPerformer)this).getEventByID(id.EventID);
                            if (evt != null)
                            {
                                // Without a host OnLoadEventHandler the assignment is skipped;
                                // otherwise the returned task, built from the negated bIsTask flag
                                // and ActionID, is set on the event's base event.
                                if (CyvoLix.clsAppGlobals.OnLoadEventHandler != null)
                                {
                                    CyvoLix.clsTask task = CyvoLix.clsAppGlobals.OnLoadEventHandler(!pa.bIsTask, pa.ActionID);
                                    evt.getBaseEvent().setTask(task);
                                }
                            }
                        }
                    }
                    break;
			}
		}
		#endregion
		#region Iepid Members
		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Host-assigned identifier for this instance.
		/// </summary>
		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}

		public string StaticCategory
		{
			get
			{
                return CyvoLix.clsAppGlobals.objUIText.GetText(CyvoLix.ep.objCtrlTypes, 7);
			}
		}

		/// <summary>
		/// The getter returns the localized text from objUIType slot 0; the setter changes only the
		/// static TYPENAME field.
		/// </summary>
		public string StaticTypeName
		{
			get
			{
                return CyvoLix.clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
			set
			{
				TYPENAME = value;
			}
		}

		/// <summary>
		/// Returns the per-instance image when one was set, otherwise the shared default.
		/// </summary>
		public System.Drawing.Image ImageIcon
		{
			get
			{
				if (instImg != null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		/// <summary>
		/// Like StaticTypeName, the getter reads objUIType slot 1 and the setter writes only sDesc.
		/// </summary>
		public string StaticDescription
		{
			get
			{
                return CyvoLix.clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}

		/// <summary>
		/// The getter returns an empty string when Name holds null; the setter also marks the
		/// control changed, which takes effect only in design mode.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object o = propDescs[ID_Name].objProperty.getCoreValue();
				if (o == null)
					return "";
				return o.ToString();
			}
			set
			{
                propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}

		#endregion

		#region Helper functions
		/// <summary>
		/// Event arrays are indexed by event ID. Each clsMethod takes name, description, ID and
		/// parameter count, and its parameter types must follow the index order that DO reads.
		/// </summary>
		private static void initMethodEventNames()
		{
			EventNames[0] = "MouseDown";
			EventDescs[0] = "Mouse key pressed";

			EventNames[1] = "MouseMove";
			EventDescs[1] = "Mouse moving";

			EventNames[2] = "MouseUp";
			EventDescs[2] = "Mouse key released";

			EventNames[3] = "KeyDown";
			EventDescs[3] = "Key pressed";

			EventNames[4] = "KeyUp";
			EventDescs[4] = "Key released";

			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			// The Property parameter of SetProp is given a descriptor with bRestrictToOwner set.
			clsPropPerformerPropDesc proppogg=new clsPropPerformerPropDesc();
			proppogg.bRestrictToOwner=true;
			objMethods[IDM_SetProp].setParameterType(0,proppogg);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_OpenFile] = new clsMethod("OpenFile", "Open a Word document.", IDM_OpenFile, 1);
			objMethods[IDM_OpenFile].setParamDesc(0, "File", "The Word document file.");
			clsPropFileDesc fd = new clsPropFileDesc(0, false, "");
            fd.bForSave = false;
            objMethods[IDM_OpenFile].setParameterType(0, fd);

			objMethods[IDM_SaveFile] = new clsMethod("SaveFile", "Save changes.", IDM_SaveFile, 0);

			objMethods[IDM_Print] = new clsMethod("Print", "Print the document.", IDM_Print, 0);

			objMethods[IDM_MergeField] = new clsMethod("MergeField", "Merge fields from a Data Table into the Word document.", IDM_MergeField, 1);
			objMethods[IDM_MergeField].setParamDesc(0, "DataTable", "The Data Table to get the fields from.");
			clsPropPerformerDesc pd = new clsPropPerformerDesc(0, false, null);
			pd.tpPerformer = typeof(CyvoLix.EPTable);
			objMethods[IDM_MergeField].setParameterType(0, pd);

			objMethods[IDM_MergeQuote] = new clsMethod("MergeQuote", "Merge Quote fields from a Data Table into the Word document.", IDM_MergeQuote, 1);
			objMethods[IDM_MergeQuote].setParamDesc(0, "DataTable", "The Data Table to get the fields from. The first field is the Quote field name, the second field is the quote field value.");
			pd = new clsPropPerformerDesc(0, false, null);
			pd.tpPerformer = typeof(CyvoLix.EPTable);
			objMethods[IDM_MergeQuote].setParameterType(0, pd);

			objMethods[IDM_SetCellPic] = new clsMethod("CellPicture", "Set a picture in a cell of a table.", IDM_SetCellPic, 4);
			objMethods[IDM_SetCellPic].setParamDesc(0, "File", "The picture file.");
			fd = new clsPropFileDesc(0, false, "");
			objMethods[IDM_SetCellPic].setParameterType(0, fd);
			objMethods[IDM_SetCellPic].setParamDesc(1, "Table", "The index indicating the table");
			objMethods[IDM_SetCellPic].setParameterType(1, new clsPropertyDesc(1, false, 1));
			objMethods[IDM_SetCellPic].setParamDesc(2, "Row", "The row number");
			objMethods[IDM_SetCellPic].setParameterType(2, new clsPropertyDesc(2, false, 1));
			objMethods[IDM_SetCellPic].setParamDesc(3, "Column", "The column number");
			objMethods[IDM_SetCellPic].setParameterType(3, new clsPropertyDesc(1, false, 1));

			objMethods[IDM_SetCellTxt] = new clsMethod("CellText", "Set text in a cell of a table.", IDM_SetCellTxt, 4);
			objMethods[IDM_SetCellTxt].setParamDesc(0, "Text", "The text to be set in the cell.");
			objMethods[IDM_SetCellTxt].setParameterType(0, new clsPropMultiLangStringDesc(0, false, ""));
			objMethods[IDM_SetCellTxt].setParamDesc(1, "Table", "The index indicating the table");
			objMethods[IDM_SetCellTxt].setParameterType(1, new clsPropertyDesc(1, false, 1));
			objMethods[IDM_SetCellTxt].setParamDesc(2, "Row", "The row number");
			objMethods[IDM_SetCellTxt].setParameterType(2, new clsPropertyDesc(2, false, 1));
			objMethods[IDM_SetCellTxt].setParamDesc(3, "Column", "The column number");
			objMethods[IDM_SetCellTxt].setParameterType(3, new clsPropertyDesc(1, false, 1));

			objMethods[IDM_CopyGrid] = new clsMethod("CopyDataGrid", "Copy a data grid to a table.", IDM_CopyGrid, 4);
			objMethods[IDM_CopyGrid].setParamDesc(0, "DataGrid", "The data grid to be copied to the table.");
			pd = new clsPropPerformerDesc(0, false, null);
			pd.tpPerformer = typeof(System.Windows.Forms.DataGrid);
			objMethods[IDM_CopyGrid].setParameterType(0, pd);
			objMethods[IDM_CopyGrid].setParamDesc(1, "Table", "The index indicating the table");
			objMethods[IDM_CopyGrid].setParameterType(1, new clsPropertyDesc(1, false, 1));
			objMethods[IDM_CopyGrid].setParamDesc(2, "Row", "The row number to start copying");
			objMethods[IDM_CopyGrid].setParameterType(2, new clsPropertyDesc(2, false, 1));
			objMethods[IDM_CopyGrid].setParamDesc(3, "Column", "The column number to start copying");
			objMethods[IDM_CopyGrid].setParameterType(3, new clsPropertyDesc(1, false, 1));

            // ReloadFile takes no parameters; AssignActions takes an event and an action list,
            // read by DO's IDM_AssignActs case.
            objMethods[IDM_ReloadFile] = new clsMethod("ReloadFile", "Reload original Word document.", IDM_ReloadFile, 0);
            objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
            CyvoLix.clsEventID eid = new CyvoLix.clsEventID();
            CyvoLix.clsPerformer cperf = new CyvoLix.clsPerformer();
            cperf.ControlID = 0;
            cperf.PageID = 0;
            eid.EventID = 1;
            eid.EventOwner = cperf;
            clsPropEventDesc ped = new clsPropEventDesc(0, false, eid);
            ped.bWritableEvent = false;
            objMethods[IDM_AssignActs].setParameterType(0, ped);
            objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));
		}
		/// <summary>
		/// IDs 0 to 4 map to the same index and anything else gives -1, which callers' range checks
		/// turn into null or an empty result.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int index = -1;

			switch (ID)
			{
				case 0 :
				{	index = 0; break; }
				case 1 :
				{	index = 1; break; }
				case 2 :
				{	index = 2; break; }
				case 3 :
				{	index = 3; break; }
				case 4 :
				{	index = 4; break; }
			}
			return index;
		}
		/// <summary>
		/// Replaces an event slot without a range check, so index must be 0 to 4.
		/// </summary>
		public void SetEventObject(int index, CyvoLix.IEvent ev)
		{
			EPevents[index] = ev;
		}
		/// <summary>
		/// Fills EPevents and sets Owner on those that implement IEvent2. It then routes the
		/// control's own mouse and key events to the matching handlers.
		/// </summary>
		private void initEvents()
		{
			EPevents[0] = eMouseDown;
			EPevents[1] = eMouseMove;
			EPevents[2] = eMouseUp;
			EPevents[3] = eKeyDown;
			EPevents[4] = eKeyUp;
			
			for(int i=0; i<EPevents.Length; i++)
			{
				CyvoLix.IEvent2 ie2 = EPevents[i] as CyvoLix.IEvent2;
				if(ie2 != null)
					ie2.Owner = this;
			}

			this.MouseDown += new System.Windows.Forms.MouseEventHandler(eMouseDown.epMouseHandler);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(eMouseMove.epMouseHandler);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(eMouseUp.epMouseHandler);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(eKeyDown.epKeyHandler);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(eKeyUp.epKeyHandler);
		}

		/// <summary>
		/// Returns null for indexes outside 0 to 4.
		/// </summary>
		public CyvoLix.IEvent getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];

			return null;
		}
        /// <summary>
        /// Because objMethods is shared, each call sets the owner of the method and all its
        /// parameter types to this instance and refreshes the localized name and description. The
        /// returned object is therefore tied to whichever instance called last.
        /// </summary>
        public CyvoLix.clsMethod getMethod(int Index)
		{
			if ((Index >= 0)&&(Index < objMethods.Length))
			{
				objMethods[Index].owner = this;
				for (int i=0; i<objMethods[Index].ParamCount; i++)
				{
					objMethods[Index].getParameterType(i).SetOwner(this);
				}
				objMethods[Index].SetDescription(
					CyvoLix.clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)Index),
                        CyvoLix.clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)Index));
				 		
				return objMethods[Index];
			}
			else
				return null;
		}
		/// <summary>
		/// Mode changes need no action here.
		/// </summary>
		public void OnModeChange(bool bRun)
		{
		}
		public void setRunData(string dataName, object data)
		{
		}

        /// <summary>
        /// Index equals property ID; these strings become the defaults of the property text tables.
        /// </summary>
        private static void initPropertyNames()
        {
            PROPNames[ID_Name] = "Name";
            PROPDescs[ID_Name] = "Name";
            PROPNames[ID_Left] = "Left";
            PROPDescs[ID_Left] = "Left side posiotion";
            PROPNames[ID_Top] = "Top";
            PROPDescs[ID_Top] = "Top side posiotion";
            PROPNames[ID_Width] = "Width";
            PROPDescs[ID_Width] = "Width";
            PROPNames[ID_Height] = "Height";
            PROPDescs[ID_Height] = "Height";
            PROPNames[ID_Visible] = "Visible";
            PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
            PROPNames[ID_Enabled] = "Enabled";
            PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
            PROPNames[ID_TabOrder] = "TabOrder";
            PROPDescs[ID_TabOrder] = "Determines the order it gets focus when the user press TAB key.";
            PROPNames[ID_Cursor] = "Cursor";
            PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the object";
            PROPNames[ID_File] = "File";
            PROPDescs[ID_File] = "File path for the Word document.";
            PROPNames[ID_WorkFile] = "WorkFile";
            PROPDescs[ID_WorkFile] = "File path for generating merged Word document.";
            PROPNames[ID_DataBind] = "DataBind";
            PROPDescs[ID_DataBind] = "Link to a data table.";
        }

		/// <summary>
		/// Creates one descriptor per property with its default value, such as Name Table0 and
		/// Width and Height 100. File and WorkFile both filter to *.doc, and WorkFile is marked as
		/// a save dialog. AssignOwner runs last, after every slot exists.
		/// </summary>
		private void initPropertyTypes()
		{
			// nAttributes 1 on the Name property has a meaning defined by CyvoLix.
			propDescs[ID_Name] = new CyvoLix.clsPropertyDesc(ID_Name, false, "Table0");
            propDescs[ID_Name].nAttributes = 1;

            propDescs[ID_Left] = new CyvoLix.clsPropertyDesc(ID_Left, true, 0);
            propDescs[ID_Top] = new CyvoLix.clsPropertyDesc(ID_Top, true, 0);
            propDescs[ID_Width] = new CyvoLix.clsPropertyDesc(ID_Width, true, 100);
            propDescs[ID_Height] = new CyvoLix.clsPropertyDesc(ID_Height, true, 100);
            propDescs[ID_Visible] = new CyvoLix.clsPropBoolDesc(ID_Visible, true, true);
            propDescs[ID_Enabled] = new CyvoLix.clsPropBoolDesc(ID_Enabled, true, true);
            propDescs[ID_TabOrder] = new CyvoLix.clsPropertyDesc(ID_TabOrder, true, 0);
            propDescs[ID_Cursor] = new CyvoLix.clsPropCursorDesc(ID_Cursor, true, new CyvoLix.EPCursor());

            propDescs[ID_File] = new CyvoLix.clsPropFileDesc(ID_File, false, "");
            ((CyvoLix.clsPropFileDesc)propDescs[ID_File]).sTitle = "Select Word file";
            ((CyvoLix.clsPropFileDesc)propDescs[ID_File]).sFilter = "Word|*.doc";
            propDescs[ID_WorkFile] = new CyvoLix.clsPropFileDesc(ID_WorkFile, false, "");
            ((CyvoLix.clsPropFileDesc)propDescs[ID_WorkFile]).sTitle = "Select Work file";
            ((CyvoLix.clsPropFileDesc)propDescs[ID_WorkFile]).sFilter = "Word|*.doc";
            ((CyvoLix.clsPropFileDesc)propDescs[ID_WorkFile]).bForSave = true;

            propDescs[ID_DataBind] = new CyvoLix.PropTableBindDesc(ID_DataBind, false, null);

			CyvoLix.clsProperty.AssignOwner(this);
		}
		
		#endregion
		#region IProperties Members

		/// <summary>
		/// Left and Top are refreshed from the control's real location on each read. Width and
		/// Height are refreshed only while Visible is true, so a hidden control keeps its stored
		/// size. Out-of-range indexes return null.
		/// </summary>
		public CyvoLix.clsPropertyDesc this[int index]
		{
			get 
			{
				CyvoLix.clsPropertyDesc pd = null;
				if (index >= 0 && index < propDescs.Length)
				{
					pd = propDescs[index];
					switch (index)
					{
						case ID_Left:
							pd.objProperty.setProperty(this.Location.X);
							break;
						case ID_Top:
							pd.objProperty.setProperty(this.Location.Y);
							break;
						case ID_Width:
							if (CyvoLix.clsProperty.ToBool(propDescs[ID_Visible].objProperty.getCoreValue()))
							{
								pd.objProperty.setProperty(this.Size.Width);
							}
							break;
						case ID_Height:
							if (CyvoLix.clsProperty.ToBool(propDescs[ID_Visible].objProperty.getCoreValue()))
							{
								pd.objProperty.setProperty(this.Size.Height);
							}
							break;
					}
				}
				return pd;
			}
		}

		/// <summary>
		/// Returns the descriptor as stored, without the refresh that the indexer does.
		/// </summary>
		public CyvoLix.clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}

		/// <summary>
		/// Multi-valued properties store oValue under key. OnPropertyChange runs only when the
		/// descriptor reports a change, so setting the same File again does not reopen it.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
            if (index >= 0 && index < propDescs.Length)
            {
                bool bChanged;
                if (propDescs[index].objProperty.IsMultipleValued())
                    bChanged = propDescs[index].objProperty.setProperty(key, oValue);
                else
                    bChanged = propDescs[index].objProperty.setProperty(oValue);
                if (bChanged)
                {
                    bool dummy = false;
                    ((IProperties)this).OnPropertyChange(index, oValue, ref dummy);
                }
            }
		}

		/// <summary>
		/// The fixed number of properties, PropertyCount.
		/// </summary>
		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}

		/// <summary>
		/// Reads through the indexer, so position and size come back refreshed.
		/// </summary>
		public object getProperty(int index, object key)
		{
			CyvoLix.clsPropertyDesc pd = ((IProperties)this)[index];
            if (pd != null)
            {
                if (pd.objProperty.IsMultipleValued())
                    return pd.objProperty.getCoreValue(key);
                return pd.objProperty.getCoreValue();
            }
			return null;
		}

		/// <summary>
		/// Applies the stored value of one property to the control. A null stored value does
		/// nothing, not even marking the control dirty. Width and Height of 0 or less are ignored.
		/// Visible, Enabled, Cursor, File and DataBind act only in run mode, and design mode only
		/// marks the control dirty. Any exception is swallowed.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					object oValue = propDescs[index].objProperty.getCoreValue();
					if (oValue != null)
					{
						int nValue;
						CyvoLix.DataBind binder;
                        Data.DataSet ds;
                        string sField;
                        switch (index)
						{
							case ID_Left:
								if (oValue != null)
									this.Left = CyvoLix.clsProperty.ToInt(oValue);
								break;
							case ID_Top:
								if (oValue != null)
									this.Top = CyvoLix.clsProperty.ToInt(oValue);
								break;
							case ID_Width:
								if (oValue != null)
								{
									nValue = CyvoLix.clsProperty.ToInt(oValue);
									if (nValue > 0)
										this.Width = nValue;
								}
								break;
							case ID_Height:
								if (oValue != null)
								{
									nValue = CyvoLix.clsProperty.ToInt(oValue);
									if (nValue > 0)
										this.Height = nValue;
								}
								break;
							case ID_Visible:
								if (CyvoLix.clsAppGlobals.RunMode)
								{
									if (CyvoLix.clsProperty.ToBool(oValue))
									{
										this.Visible = true;
									}
									else
									{	
										this.Visible = false;
									}
								}
								break;
							case ID_Enabled:
								if (CyvoLix.clsAppGlobals.RunMode && oValue != null)
									this.Enabled = CyvoLix.clsProperty.ToBool(oValue);
								break;
							case ID_TabOrder:
								if (oValue != null)
									this.TabIndex = CyvoLix.clsProperty.ToInt(oValue);
								break;
							case ID_Cursor:
								if (oValue != null && CyvoLix.clsAppGlobals.RunMode)
								{
									this.Cursor = CyvoLix.clsPropCursor.ToEPCursor(oValue).cur;
								}
								break;
							case ID_File:
								if (CyvoLix.clsAppGlobals.RunMode)
								{
									openFile(false);
								}
								break;
                            // Rebinds Filename to the binder's DataMember1 column, so moving to
                            // another row changes Filename and opens that row's document; an empty
                            // member name leaves the control unbound.
                            case ID_DataBind:
                                if (CyvoLix.clsAppGlobals.RunMode)
                                {
                                    base.DataBindings.Clear();
                                    binder = (CyvoLix.DataBind)propDescs[ID_DataBind].objProperty.getCoreValue();
                                    if (binder != null)
                                    {
                                        ds = binder.DataSource;
                                        if (ds != null)
                                        {
                                            sField = binder.DataMember1;
                                            if (sField.Length > 0)
                                                this.DataBindings.Add("Filename", ds, sField);
                                        }
                                    }
                                }
                                break;
						}
						if (!CyvoLix.clsAppGlobals.RunMode)
							bDirty = true;
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Out-of-range indexes return an empty string; otherwise the localized name is returned.
		/// </summary>
		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PROPNames.Length)
				return CyvoLix.clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}

		/// <summary>
		/// Out-of-range indexes return an empty string; otherwise the localized description is
		/// returned.
		/// </summary>
		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
				return CyvoLix.clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}
		/// <summary>
		/// Reports whether design-time edits are waiting to be saved.
		/// </summary>
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				// The setter has effect only in design mode, where changes are saved.
				if (!CyvoLix.clsAppGlobals.RunMode)
					bDirty = value;
			}
		}

		/// <summary>
		/// Saving is delegated to clsPerformerSerializer; the protected constructor below reverses
		/// it.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(
			System.Security.Permissions.SecurityAction.LinkDemand,
			Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			CyvoLix.clsPerformerSerializer ser = new CyvoLix.clsPerformerSerializer(this);
			ser.Save(info, context);
		}
		/// <summary>
		/// Init runs before Load so the descriptors exist for the serializer to fill.
		/// </summary>
		protected Word10(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			Init();
			CyvoLix.clsPerformerSerializer ser = new CyvoLix.clsPerformerSerializer(this);
			ser.Load(info, context);
		}
		#endregion

		#region UI 
		/// <summary>
		/// Builds the seven text tables with English defaults; each group gets a different fourth
		/// argument (0, 100, 300, 600, 800, 1000, 1200). It requires objMethods to be filled
		/// already, because it reads each method's name and description.
		/// </summary>
		private static void InitUIRes()
		{
			objUIType = new CyvoLix.clsUIMessages((ushort)2,
				CatID, TYPENAME, 0, TYPENAME);	
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			objUIProperty = new CyvoLix.clsUIMessages((ushort)PropertyCount,
				CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new CyvoLix.clsUIMessages((ushort)PropertyCount,
				CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i=0; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent = new CyvoLix.clsUIMessages((ushort)eventCount, 
				CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new CyvoLix.clsUIMessages((ushort)eventCount,
				CatID, TYPENAME, 800, "Event descriptions");
			for (ushort i=0; i<eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}

			objUIMethod = new CyvoLix.clsUIMessages ((ushort)MethodCount, 
				CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new CyvoLix.clsUIMessages((ushort)MethodCount,
				CatID, TYPENAME, 1200, "Method descriptions");
			for (ushort i=0; i<MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
        /// <summary>
        /// The order here, type, properties, property descriptions, events, event descriptions,
        /// methods, method descriptions, is fixed at seven entries.
        /// </summary>
        public CyvoLix.IUIText[] GetUITexts()
		{
			CyvoLix.IUIText[] objTexts = new CyvoLix.IUIText[7];
			objTexts[0] = objUIType;
			objTexts[1] = objUIProperty;
			objTexts[2] = objUIPropertyDesc;
			objTexts[3] = objUIEvent;
			objTexts[4] = objUIEventDesc;
			objTexts[5] = objUIMethod;
			objTexts[6] = objUIMethodDesc;
			return objTexts;
		}
		#endregion
  }
}
