/*
 * Embeds Microsoft Word inside a Windows Forms user control and exposes it to the CyvoLix
 * framework as a performer with properties, events and scriptable methods. Opening a file starts
 * one Word automation instance per control, gives the Word window a unique caption, finds that
 * top-level window by enumerating window titles and reparents it into the control. Documents that
 * Word opens or creates by itself are wrapped in frmDocOwner forms through a delayed callback on
 * the form's thread. Three shared references tie the code together: aDocMain is document index 0,
 * docForms slot i is index i+1, and aDocWorK is whichever of them the Index property selects,
 * which is the document that save, print, merge and table methods change. Framework calls arrive
 * through DO and setProperty, and Word's save, close, open, new, resize and quit notifications are
 * turned into framework events, with after-close and resize events deferred by short-lived worker
 * threads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Text;

using Word = Microsoft.Office.Interop.Word;

using CyvoLix;

namespace ZalbeVia
{
    [Serializable]
    public partial class Word11 : System.Windows.Forms.UserControl, CyvoLix.IPerformer, CyvoLix.Iepid, CyvoLix.IProperties, ISerializable, IUIResource, IDeserialize2
    {
        #region Auto Generated Code
        /// <summary>
        /// Base marker text written into Word's caption so EnumWindowCallBack can find the window
        /// by title; OnDeserialize extends it with the parent and control IDs so two controls on
        /// the same form search for different captions.
        /// </summary>
        private const string WinID = "IdentifyME";
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Per-instance caption prefix. For ParentID 2 and ID 5 it becomes "IdentifyME2_5", and
        /// each opened document then gets "IdentifyME2_5_" plus the nDocID counter as its search
        /// text in winID.
        /// </summary>
        private String winIDBase = WinID;
        /// <summary>
        /// The exact text searched for by EnumWindowCallBack; it is rebuilt from winIDBase and
        /// nDocID before every window search in openFile and _loadWord.
        /// </summary>
        private String winID = WinID;
        /// <summary>
        /// True only while openFile is opening its own document, so that WordApp_DocumentOpen
        /// ignores that open instead of wrapping the same document in an extra frmDocOwner.
        /// </summary>
        private bool bOpening = false;
        /// <summary>
        /// Set at the end of OnDeserialize; until then a change of the File property stores the
        /// path but does not open it, so deserializing a control does not start Word before its
        /// layout is restored.
        /// </summary>
        private bool bLoaded = false;
        /// <summary>
        /// Guard shared by Word10_Resize and WordApp_WindowSize: while one of them is adjusting
        /// sizes, a resize that arrives during that work (for example the Resize event raised by
        /// setting this.Size) is ignored instead of starting another adjustment.
        /// </summary>
        protected bool bIsResizing = false;
        /// <summary>
        /// Counter appended to winIDBase so each captured Word window gets a caption no earlier
        /// window had; openFile uses the value and then increments, _loadWord increments and then
        /// uses it.
        /// </summary>
        private int nDocID = 0;
        /// <summary>
        /// Queue of closed document names, filled by the before-close handler and drained in order
        /// by _afterClose; it is created lazily, so null simply means nothing was ever queued.
        /// </summary>
        private LinkedList lstClosedFiles = null;

        /// <summary>
        /// Runs once per type; the order matters because InitUIRes reads TYPENAME, sDesc, the
        /// property name arrays and objMethods, which the earlier calls must already have filled.
        /// </summary>
        static Word11()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Word11));
            // The toolbox image is loaded once and shared by every instance through DefImg unless
            // an instance sets its own ImageIcon.
            DefImg = (System.Drawing.Image)(resources.GetObject("picWord.Image"));
            TYPENAME = "Word11";
            sDesc = "Word documents, with the events of Word";
            initPropertyNames();
            initMethodEventNames();
            InitUIRes();
        }
        public Word11()
        {
            // Init is shared with the deserialization constructor, so both paths create the same
            // property descriptors and event wiring.
            Init();
        }
        /// <summary>
        /// Starts Word on first use and follows its events: documents saved, closed, opened and
        /// created, the main window resized, and Word quitting.
        /// </summary>
        private void CreateWordAppObject()
        {
            // Only one automation instance and one set of event handlers exist per control;
            // onWordQuit clears WordApp, so the next openFile starts a fresh instance and
            // subscribes again.
            if (WordApp != null)
                return;
            WordApp = new Word.ApplicationClass();
            WordApp.ApplicationEvents3_Event_DocumentBeforeSave += new Word.ApplicationEvents3_DocumentBeforeSaveEventHandler(WordApp_ApplicationEvents3_Event_DocumentBeforeSave);
            WordApp.ApplicationEvents3_Event_DocumentBeforeClose += new Word.ApplicationEvents3_DocumentBeforeCloseEventHandler(WordApp_ApplicationEvents3_Event_DocumentBeforeClose);
            WordApp.DocumentOpen += new Word.ApplicationEvents3_DocumentOpenEventHandler(WordApp_DocumentOpen);
            WordApp.ApplicationEvents4_Event_NewDocument += new Word.ApplicationEvents3_NewDocumentEventHandler(WordApp_ApplicationEvents4_Event_NewDocument);
            WordApp.WindowSize += new Word.ApplicationEvents3_WindowSizeEventHandler(WordApp_WindowSize);
            // Quit is routed to onWordQuit, the same method checkWordObj calls when it sees the
            // embedded window has disappeared.
            WordApp.ApplicationEvents4_Event_Quit += new Word.ApplicationEvents3_QuitEventHandler(onWordQuit);
        }
        /// <summary>
        /// InitializeComponent runs first, then initPropertyTypes builds propDescs, which every
        /// property read and OnPropertyChange depends on, then initEvents wires the event objects.
        /// </summary>
        private void Init()
        {
            InitializeComponent();
            initPropertyTypes();
            initEvents();
        }

        /// <summary>
        /// Only the designer container is disposed here; shutting Word down and flushing pending
        /// close notifications is done by OnClosing through closeWord and _afterClose.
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

        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Name = "Word11";
            this.Resize += new System.EventHandler(this.Word10_Resize);
        }
        #endregion

        #region Event Names

        /// <summary>
        /// The single automation instance for this control; null means Word has not been started
        /// yet or has quit, and every document operation depends on it being set.
        /// </summary>
        private Word.ApplicationClass WordApp = null;
        /// <summary>
        /// The document shown directly inside this control, addressed as Index 0; fileOpened and
        /// closeDoc clear it when it can no longer be read or is closed.
        /// </summary>
        private Word.Document aDocMain = null;
        /// <summary>
        /// Owner forms for documents Word opened or created by itself; slot i is Index i+1. Slots
        /// may hold null or disposed forms, and AddDocForm reuses such slots so other documents
        /// keep their Index.
        /// </summary>
        private frmDocOwner[] docForms = null;
        /// <summary>
        /// The document selected by Index and the target of save, save-as, print, merge, cell and
        /// grid methods; while it is null those methods return without doing anything.
        /// </summary>
        private Word.Document aDocWorK = null;
        /// <summary>
        /// Counts array slots rather than live documents, so null or disposed docForms entries
        /// still count. Example: aDocMain set and docForms of length 3 gives 4; no main document
        /// and docForms null gives 0.
        /// </summary>
        public int DocCount
        {
            get
            {
                if (null == docForms)
                {
                    if (null == aDocMain)
                        return 0;
                    return 1;
                }
                if (null == aDocMain)
                    return docForms.Length;
                return docForms.Length + 1;
            }
        }

        /// <summary>
        /// Worker thread that delays the AfterClose event; the before-close handler creates a new
        /// one for each close that is not already covered by a running drain.
        /// </summary>
        private Thread thClose = null;
        /// <summary>
        /// Runs on the worker thread: waits one second (100 * 10 ms), then queues _afterClose onto
        /// the form's thread with BeginInvoke. If the control has no form, or the form is disposed,
        /// nothing is queued and the names wait in lstClosedFiles for OnClosing.
        /// </summary>
        private void thFunFireAfterClose()
        {
            System.Threading.Thread.Sleep(100 * 10);
            MethodInvoker mC = new MethodInvoker(_afterClose);
            System.Windows.Forms.Form frm = this.FindForm();
            if ((null != frm) && (!frm.IsDisposed))
                frm.BeginInvoke(mC);
        }
        /// <summary>
        /// Drains lstClosedFiles on the UI thread, raising AfterClose once per closed name with
        /// ClosedFile set to that name; bFireClosed stays true throughout so the before-close
        /// handler only queues names instead of starting another drain thread.
        /// </summary>
        private void _afterClose()
        {
            bFireClosed = true;
            if (null != lstClosedFiles)
            {
                LinkedListItem li = lstClosedFiles.First;
                while (null != li)
                {
                    // ClosedFile is set before raising the event because that property is how
                    // handlers learn which document was closed.
                    this.propDescs[ID_ClosedFile].objProperty.setProperty(li.Value.ToString());
                    eAfterClose.epHandler(this, new System.EventArgs());
                    // The name is removed only after its handler returns, and First is reread
                    // afterwards, so names added by handlers or by Word during DoEvents are picked
                    // up in the same drain.
                    lstClosedFiles.RemoveFirst();
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Application.DoEvents();
                    // In case the event handler takes time to finish.
                    li = lstClosedFiles.First;
                }
            }
            // Cleared after the queue is empty so the next document close starts a new delayed
            // drain.
            bFireClosed = false;
        }

        /// <summary>
        /// Appends a closed document name, creating the queue on first use; duplicates are kept, so
        /// closing the same file twice raises AfterClose twice.
        /// </summary>
        protected void addClosedFile(String f)
        {
            if (null == lstClosedFiles)
                lstClosedFiles = new LinkedList();
            lstClosedFiles.Add(f);
        }

        /// <summary>
        /// Finds which document index has this file open, comparing full paths case-insensitively:
        /// 0 for aDocMain, i+1 for docForms slot i, -1 if none. Example: docForms[1].aDoc.FullName
        /// "C:\Docs\a.doc" and filename "c:\docs\A.DOC" returns 2.
        /// </summary>
        protected int fileOpened(String filename)
        {
            // Both sides are upper-cased so the match ignores letter case, as Windows paths do.
            filename = filename.ToUpper();
            String s;
            if (null != aDocMain)
            {
                try
                {
                    s = aDocMain.FullName;
                    if (s.ToUpper() == filename)
                        return 0;
                }
                catch
                {
                    // If reading FullName throws, the main document reference is dropped as a side
                    // effect and the search continues with the forms.
                    aDocMain = null;
                }
            }

            if (null != docForms)
            {
                int n = docForms.Length;
                for (int i = 0; i < n; i++)
                {
                    if ((null != docForms[i])
                        && (!docForms[i].IsDisposed))
                    {
                        try
                        {
                            if (null != docForms[i].aDoc)
                            {
                                s = docForms[i].aDoc.FullName;
                                if (s.ToUpper() == filename)
                                    return i + 1;
                            }
                        }
                        catch
                        {
                            // A form whose document cannot be read is removed from its slot, which
                            // AddDocForm can later reuse; the slot itself stays, so DocCount is
                            // unchanged.
                            docForms[i].aDoc = null;
                            docForms[i] = null;
                        }
                    }
                }
            }
            // -1 tells callers such as openFile that the file must be opened, and makes the index
            // comparisons in the close and resize handlers match nothing.
            return -1;
        }

        /// <summary>
        /// BatchExecute support: resolves the action list to a task once, then for each document
        /// index from 0 to DocCount-1 sets Index, calls OnPropertyChange so aDocWorK moves to that
        /// document, and runs the task. With no load handler or no task nothing runs.
        /// </summary>
        protected void actOnAll(clsPerformerActions acts, System.Object sender, CyvoLix.EPSTDEventArgs e)
        {
            if (null != clsAppGlobals.OnLoadEventHandler)
            {
                clsTask tsk = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
                if (tsk != null)
                {
                    // DocCount is read once before the loop, so documents opened or closed by the
                    // task itself do not change how many passes are made.
                    int n = this.DocCount;
                    for (int i = 0; i < n; i++)
                    {
                        this.propDescs[ID_CurIndex].objProperty.setProperty(i);
                        bool bReload = false;
                        OnPropertyChange(ID_CurIndex, i, ref bReload);
                        // Sleep(0) only yields the time slice between documents; it does not pump
                        // window messages.
                        Thread.Sleep(0);
                        clsTask.OnExecuteTask(tsk, sender, e, e.EventID);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a DataGrid's visible columns into Word table nTable: header texts go into row
        /// nRow and data rows follow from nRow+1, starting at column nCol. Indexes are 1-based as
        /// in Word. prepareMerge runs first, so on the first call the open documents are closed and
        /// the copied work file becomes the target.
        /// </summary>
        public void CopyDataGrid(System.Windows.Forms.DataGrid dg, int nTable, int nRow, int nCol)
        {
            // Nothing is done without a working document, even though prepareMerge below could
            // open one.
            if (null == aDocWorK)
                return;
            try
            {
                // The grid's source may be a DataTable or a DataSet; for a DataSet only its first
                // table is copied.
                System.Data.DataTable dt = dg.DataSource as System.Data.DataTable;
                if (null == dt)
                {
                    System.Data.DataSet ds = dg.DataSource as System.Data.DataSet;
                    if (null != ds)
                        if (0 < ds.Tables.Count)
                            dt = ds.Tables[0];
                }
                // Only the upper bound of nTable is checked; a zero or negative index reaches
                // Word, which throws, and the exception is reported through NotifyException.
                if ((null != dt) && (nTable <= aDocWorK.Tables.Count) && prepareMerge())
                {
                    int i;
                    int nRowCnt = 0;
                    int nColCnt = 0;
                    object oMissing;
                    // The header occupies row nRow and data rows end at nRow + row count. Example:
                    // nRow 2 and 5 data rows need 7 table rows.
                    int totalRows = nRow + dt.Rows.Count;
                    while (totalRows > aDocWorK.Tables[nTable].Rows.Count)
                    {
                        // Each pass adds one row before the table's current last row, so the row
                        // count grows by one until it reaches totalRows.
                        oMissing = aDocWorK.Tables[nTable].Rows[aDocWorK.Tables[nTable].Rows.Count];
                        aDocWorK.Tables[nTable].Rows.Add(ref oMissing);
                    }
                    // totalRows is reused as the number of visible grid columns, those whose style
                    // width is greater than 0.
                    totalRows = 0;
                    // The first table style defines the copied columns; a grid with no table
                    // styles throws here and the error is reported.
                    System.Windows.Forms.DataGridTableStyle dgts = dg.TableStyles[0];
                    for (i = 0; i < dgts.GridColumnStyles.Count; i++)
                        if (dgts.GridColumnStyles[i].Width > 0)
                            totalRows++;
                    // Columns needed are visible columns + nCol - 1. Example: 3 visible columns
                    // starting at column 2 need 4 table columns.
                    while (totalRows + nCol - 1 > aDocWorK.Tables[nTable].Columns.Count)
                    {
                        oMissing = aDocWorK.Tables[nTable].Columns[aDocWorK.Tables[nTable].Columns.Count];
                        aDocWorK.Tables[nTable].Columns.Add(ref oMissing);
                    }
                    for (i = 0; i < dgts.GridColumnStyles.Count; i++)
                    {
                        if (dgts.GridColumnStyles[i].Width > 0)
                        {
                            // Text is written through the application Selection, so each cell is
                            // selected first; this moves the user's visible selection in Word.
                            Microsoft.Office.Interop.Word.Cell c = aDocWorK.Tables[nTable].Cell(nRow, nCol + nColCnt);
                            c.Select();
                            WordApp.Selection.Text = dgts.GridColumnStyles[i].HeaderText;
                            nColCnt++;
                        }
                    }
                    for (nRowCnt = 0; nRowCnt < dt.Rows.Count; nRowCnt++)
                    {
                        nColCnt = 0;
                        for (i = 0; i < dgts.GridColumnStyles.Count; i++)
                        {
                            if (dgts.GridColumnStyles[i].Width > 0)
                            {
                                object aCell;
                                // Data rows are one below the header, and nColCnt counts only
                                // visible columns, so hidden grid columns leave no gaps in the
                                // Word table.
                                Microsoft.Office.Interop.Word.Cell c = aDocWorK.Tables[nTable].Cell(nRow + nRowCnt + 1, nCol + nColCnt);
                                c.Select();
                                // The DataRow is read at the column the style shows.
                                aCell = dt.Rows[nRowCnt][dgts.GridColumnStyles[i].MappingName];
                                // Null and DBNull both become an empty cell, overwriting any text
                                // the template had there.
                                if ((null == aCell) || (System.DBNull.Value == aCell))
                                    WordApp.Selection.Text = "";
                                else
                                    WordApp.Selection.Text = aCell.ToString();
                                nColCnt++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a bad table, row or column number, is reported and the
                // method returns normally; cells already written stay changed.
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Writes one cell of table nTable in the current working document using 1-based Word
        /// indexes; unlike CopyDataGrid it does not call prepareMerge, so it changes whatever
        /// document Index currently selects.
        /// </summary>
        public void SetCellText(int nTable, int nRow, int nCol, String sText)
        {
            if (null == aDocWorK)
                return;
            try
            {
                Microsoft.Office.Interop.Word.Cell c = aDocWorK.Tables[nTable].Cell(nRow, nCol);
                c.Select();
                WordApp.Selection.Text = sText;
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Inserts a picture file into one table cell of the working document at the selection;
        /// LinkToFile false and SaveWithDocument true store the image inside the document rather
        /// than linking to sFile.
        /// </summary>
        public void SetPictureToCell(int nTable, int nRow, int nCol, String sFile)
        {
            if (null == aDocWorK)
                return;
            try
            {
                object oMissing = System.Reflection.Missing.Value;
                object lf = false;
                object sw = true;
                Microsoft.Office.Interop.Word.Cell c = aDocWorK.Tables[nTable].Cell(nRow, nCol);
                c.Select();
                WordApp.Selection.InlineShapes.AddPicture(sFile, ref lf, ref sw, ref oMissing);
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// True only when Word is running, a window handle has been captured, and that handle is
        /// still a window. A recorded handle whose window is gone triggers onWordQuit, which clears
        /// every document reference and raises Exit.
        /// </summary>
        private bool checkWordObj()
        {
            if (null == WordApp)
                return false;
            if ((IntPtr.Zero != wordHandle) && (!IsWindow(wordHandle)))
            {
                wordHandle = IntPtr.Zero;
                onWordQuit();
            }
            // A running Word whose window was never found also counts as not embedded, so openFile
            // will try to capture a window again.
            if (wordHandle == IntPtr.Zero)
                return false;
            return true;
        }

        /// <summary>
        /// Registers a new owner form in the first slot that is null or holds a disposed form;
        /// otherwise grows the array by one. Reusing slots keeps existing documents at the same
        /// Index.
        /// </summary>
        private void AddDocForm(frmDocOwner frm)
        {
            if (null == docForms)
            {
                docForms = new frmDocOwner[1];
                docForms[0] = frm;
            }
            else
            {
                int n = docForms.Length;
                for (int i = 0; i < n; i++)
                    if (null == docForms[i])
                    {
                        docForms[i] = frm;
                        return;
                    }
                    else if (docForms[i].IsDisposed)
                    {
                        docForms[i] = frm;
                        return;
                    }
                // The array is copied into one that is one slot longer, so every append costs a
                // copy of all slots.
                frmDocOwner[] frms = new frmDocOwner[n + 1];
                for (int i = 0; i < n; i++)
                    frms[i] = docForms[i];
                docForms = frms;
                docForms[n] = frm;
            }
        }

        /// <summary>
        /// Closes every live owner form and empties its slot; the array keeps its length, so
        /// DocCount still counts the emptied slots.
        /// </summary>
        private void clearDocForms()
        {
            if (null != docForms)
            {
                int n = docForms.Length;
                for (int i = 0; i < n; i++)
                    if ((null != docForms[i])
                        && (!docForms[i].IsDisposed))
                    {
                        docForms[i].Close();
                        docForms[i] = null;
                    }
            }
        }

        /// <summary>
        /// Empties the first slot whose form caption equals cap; with bClose false the form is only
        /// forgotten, not closed, and the array length stays the same.
        /// </summary>
        public void ClearDocForm(String cap, bool bClose)
        {
            if (null != docForms)
            {
                int n = docForms.Length;
                for (int i = 0; i < n; i++)
                {
                    if ((null != docForms[i]) && (docForms[i].DocCaption == cap))
                    {
                        if (bClose)
                        {
                            docForms[i].Close();
                        }
                        docForms[i] = null;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// True when the handle is already captured, either as the main embedded window or by a
        /// document form. The window search uses a substring match, so without this check caption
        /// "..._10" could be mistaken for a search for "..._1".
        /// </summary>
        private bool isExiting(IntPtr h)
        {
            if (h == wordHandle)
                return true;
            if (null != docForms)
            {
                int n = docForms.Length;
                for (int i = 0; i < n; i++)
                    if ((null != docForms[i]) && (h == docForms[i].WordHandle))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Resets newHandle and enumerates top-level windows synchronously; when it returns,
        /// newHandle holds the first matching window not already captured, or Zero if none matched.
        /// </summary>
        public void FindWordHandle()
        {
            newHandle = IntPtr.Zero;
            // The control's handle is passed as lParam, but EnumWindowCallBack does not read it.
            EnumWindows(new IECallBack(this.EnumWindowCallBack), (int)(this.Handle));
        }

        /// <summary>
        /// Called once per top-level window; returning false stops EnumWindows at the first window
        /// whose title contains winID and is not already captured, returning true continues the
        /// enumeration.
        /// </summary>
        private bool EnumWindowCallBack(int hwnd, int lParam)
        {
            windowHandle = (IntPtr)hwnd;
            // A fresh 1024-character buffer per window; longer titles are cut, which is enough
            // because only the marker text is searched for.
            sb = new StringBuilder(1024);
            GetWindowText((int)windowHandle, sb, sb.Capacity);
            String s = sb.ToString();
            if (s.IndexOf(winID) >= 0)
                if (!isExiting(windowHandle))
                {
                    newHandle = windowHandle;
                    return false;
                }
            return true;
        }

        /// <summary>
        /// Detaches Word's window from this control and posts WM_CLOSE to it if it still exists,
        /// then drops all document references and raises Exit. The owner forms are only forgotten
        /// here, not closed.
        /// </summary>
        private void onWordQuit()
        {
            if (wordHandle != IntPtr.Zero)
                if (IsWindow(wordHandle))
                {
                    SetParent(wordHandle, IntPtr.Zero);
                    PostMessage(wordHandle, WM_CLOSE, 0, 0);
                }
            // Dropping the references returns the control to its initial state, so the next
            // openFile creates a new Word instance through CreateWordAppObject.
            docForms = null;
            aDocWorK = null;
            aDocMain = null;
            WordApp = null;
            // Exit is raised with null event arguments.
            eExit.epHandler(this, null);
        }

        /// <summary>
        /// Once true, prepareMerge returns immediately, so later merge and grid calls keep editing
        /// the same work copy; openFile resets it whenever it opens a new document.
        /// </summary>
        private bool bMergePrepared = false;
        /// <summary>
        /// True while _afterClose is draining the closed-file queue; the before-close handler then
        /// only queues names, and OnClosing waits for the drain before finishing it itself.
        /// </summary>
        private bool bFireClosed = false;

        /// <summary>
        /// Builds the work copy that merges edit: closes the open documents, copies the File
        /// document to a work path, records that path in WorkFile and opens it. Returns false when
        /// File is empty or missing, or when no copy could be made.
        /// </summary>
        private bool prepareMerge()
        {
            if (bMergePrepared)
                return true;
            // Closing first discards unsaved changes in the main document and closes all owner
            // forms, so the copy starts from the saved File.
            closeDoc();
            String sFile = clsProperty.ToString(this.propDescs[ID_File].objProperty.getCoreValue());
            bool result = false;
            if (sFile.Length > 0)
                result = File.Exists(sFile);
            String toFile = "";
            if (result)
            {
                result = false;
                // Check if WorkFile exists.
                String d = "";
                // Default work file name. Example: File "C:\T\Letter.doc" gives
                // "Letter_merge.doc".
                String f = Path.GetFileNameWithoutExtension(sFile) + "_merge.doc";
                String wf = clsProperty.ToString(this.propDescs[ID_WorkFile].objProperty.getCoreValue());
                // A WorkFile whose directory exists supplies both directory and file name;
                // otherwise the work copy goes next to File with the default name. Example:
                // WorkFile empty and File "C:\T\Letter.doc" gives "C:\T\Letter_merge.doc".
                if (wf.Length > 0)
                {
                    d = Path.GetDirectoryName(wf);
                    if (!Directory.Exists(d))
                        d = "";
                    else
                        f = Path.GetFileName(wf);
                }
                if (d.Length == 0)
                {
                    d = Path.GetDirectoryName(sFile);
                    if (!Directory.Exists(d))
                        d = "";
                }
                if (d.Length > 0)
                {
                    // A trailing backslash is added when missing so directory and file name can be
                    // joined by plain concatenation.
                    if (d[d.Length - 1] != '\\')
                        d = d + '\\';
                    toFile = d + f;
                    try
                    {
                        // The copy overwrites any existing work file, so earlier merge results at
                        // that path are replaced.
                        File.Copy(sFile, toFile, true);
                        result = true;
                    }
                    catch { }
                }
                // If the first copy fails, the temporary directory is tried with the same file
                // name.
                if (!result)
                {
                    StringBuilder sb = new StringBuilder(300);
                    // The temporary path is read into a 300-character buffer.
                    GetTempPath(300, sb);
                    d = sb.ToString();
                    if (d[d.Length - 1] != '\\')
                        d = d + '\\';
                    toFile = d + f;
                    try
                    {
                        File.Copy(sFile, toFile, true);
                        result = true;
                    }
                    catch { }
                }
            }
            if (result)
            {
                // WorkFile is updated to the path actually used, so callers can find the copy even
                // when the temporary directory fallback was taken.
                this.propDescs[ID_WorkFile].objProperty.setProperty(toFile);
                // bMergePrepared follows openFile's result, so a copy that could not be opened is
                // prepared again on the next call.
                bMergePrepared = openFile(toFile);
            }
            return bMergePrepared;
        }

        /// <summary>
        /// Saves the working document under a new name with every other SaveAs option left to
        /// Word's default; without a working document it does nothing, and errors are reported
        /// rather than thrown.
        /// </summary>
        private void saveAs(String sFile)
        {
            try
            {
                if (aDocWorK != null)
                {
                    object oFileName = sFile;
                    object oMissing = System.Reflection.Missing.Value;
                    aDocWorK.SaveAs(ref oFileName, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing);
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Saves the working document in place; errors are reported rather than thrown.
        /// </summary>
        private void saveFile()
        {
            try
            {
                if (aDocWorK != null)
                {
                    aDocWorK.Save();
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Prints the working document with Word's default print options; errors are reported
        /// rather than thrown.
        /// </summary>
        private void printFile()
        {
            try
            {
                if (aDocWorK != null)
                {
                    object oMissing = System.Reflection.Missing.Value;
                    aDocWorK.PrintOut(ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Fills MERGEFIELD fields of the work copy from the current row of a table performer. The
        /// field's result text without its first and last characters is used as the column name;
        /// for a result of six characters, characters 2 to 5 are kept. A field whose column does
        /// not exist is left untouched.
        /// </summary>
        private void mergeField(clsPerformer tbl)
        {
            try
            {
                if ((tbl != null) && (aDocWorK != null))
                {
                    EPTable epTable = tbl.Owner as EPTable;
                    if (epTable != null)
                    {
                        DataRow dr = epTable.CurrentRow;
                        // Nothing is merged without a current row; prepareMerge then closes the
                        // open documents and switches to the work copy.
                        if ((dr != null) && prepareMerge())
                        {
                            // The table's property 14 is read as a FieldList and used only to
                            // detect date columns.
                            FieldList fl = ((IProperties)epTable)[14].objProperty.getCoreValue() as FieldList;
                            int i = 1;
                            int n = aDocWorK.Fields.Count;
                            while (i <= n)
                            {
                                bool bResult = false;
                                Word.Field f = aDocWorK.Fields[i];
                                if (f.Type == Word.WdFieldType.wdFieldMergeField)
                                {
                                    String sRes = f.Result.Text;
                                    if (sRes.Length > 2)
                                    {
                                        // Results of two characters or fewer are skipped, because
                                        // stripping the outer characters would leave no name.
                                        sRes = sRes.Substring(1, sRes.Length - 2);
                                        try
                                        {
                                            // Reading a column that does not exist throws; the
                                            // empty catch below then leaves the field as it is and
                                            // moves on.
                                            object oRes = dr[sRes];
                                            String res;
                                            if (oRes == System.DBNull.Value)
                                                res = "";
                                            else
                                            {
                                                bool bIsDate = false;
                                                if (fl != null)
                                                {
                                                    EPField fld = fl[sRes];
                                                    if (fld != null)
                                                        bIsDate = (fld.OleDbType == System.Data.OleDb.OleDbType.DBDate);
                                                }
                                                res = clsProperty.ToString(oRes);
                                                // For date columns only the text before the first
                                                // space is written. Example: a value text "A B"
                                                // becomes "A".
                                                if (bIsDate)
                                                {
                                                    int x = res.IndexOf(' ');
                                                    if (x > 0)
                                                        res = res.Substring(0, x);
                                                }
                                            }
                                            // Writing through the Selection replaces the whole
                                            // field with plain text, which removes it from the
                                            // Fields collection.
                                            f.Select();
                                            WordApp.Selection.Text = res;
                                            bResult = true;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                // A successful replacement removes a field, so the next field
                                // slides into position i. i then stays and n takes the new count.
                                // Example: 5 fields, field 2 replaced, count becomes 4, so i stays
                                // 2 and n becomes 4. Otherwise i advances.
                                if ((!bResult) || (n == aDocWorK.Fields.Count))
                                    i++;
                                else
                                    n = aDocWorK.Fields.Count;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Fills QUOTE fields of the work copy from the first table of a table performer's DataSet:
        /// column 0 holds a key, column 1 its value. Every QUOTE field whose result text equals a
        /// key exactly is replaced by the value. Rows with a null or empty key are skipped.
        /// </summary>
        private void mergeQuoteField(clsPerformer tbl)
        {
            try
            {
                if ((tbl != null) && (aDocWorK != null))
                {
                    EPTable epTable = tbl.Owner as EPTable;
                    if (epTable != null)
                    {
                        System.Data.DataSet dr = epTable.DS;
                        // The data needs at least two columns; prepareMerge then switches to the
                        // work copy as in mergeField.
                        if ((dr != null) && (2 <= dr.Tables[0].Columns.Count) && prepareMerge())
                        {
                            int i;
                            for (i = 0; i < dr.Tables[0].Rows.Count; i++)
                            {
                                if (dr.Tables[0].Rows[i][0] != System.DBNull.Value)
                                {
                                    int j;
                                    String sKey = clsProperty.ToString(dr.Tables[0].Rows[i][0]);
                                    if (sKey.Length > 0)
                                    {
                                        String sValue;
                                        // A DBNull value replaces the field with an empty string.
                                        if (dr.Tables[0].Rows[i][1] == System.DBNull.Value)
                                            sValue = "";
                                        else
                                            sValue = clsProperty.ToString(dr.Tables[0].Rows[i][1]);

                                        j = 1;
                                        int n = aDocWorK.Fields.Count;
                                        while (j <= n)
                                        {
                                            Word.Field f = aDocWorK.Fields[j];
                                            bool bResult = false;
                                            if (f.Type == Word.WdFieldType.wdFieldQuote)
                                            {
                                                // The comparison is exact and case-sensitive, unlike
                                                // the file name matching in fileOpened.
                                                if (sKey == f.Result.Text)
                                                {
                                                    f.Select();
                                                    WordApp.Selection.Text = sValue;
                                                    bResult = true;
                                                }
                                            }
                                            // Same index rule as in mergeField: after a
                                            // replacement that lowers the field count, j stays so
                                            // the field that slid into its place is checked.
                                            if ((!bResult) || (n == aDocWorK.Fields.Count))
                                                j++;
                                            else
                                                n = aDocWorK.Fields.Count;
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
                clsAppGlobals.NotifyException(this, e);
            }
        }

        /// <summary>
        /// Opens a file in the embedded Word window or selects it if already open. An open file is
        /// only selected through Index, without reloading. Otherwise Index is reset to 0, any main
        /// document is closed unsaved, and the file is opened. On first use Word's window is
        /// captured and reparented into the control. Returns false when the file is missing or
        /// opening fails.
        /// </summary>
        private bool openFile(String filename)
        {
            try
            {
                int n = fileOpened(filename);
                if (n >= 0)
                {
                    // Selecting through OnPropertyChange makes aDocWorK follow the already open
                    // document.
                    this.propDescs[ID_CurIndex].objProperty.setProperty(n);
                    bool bReload = false;
                    OnPropertyChange(ID_CurIndex, n, ref bReload);
                    return true;
                }
                n = 0;
                this.propDescs[ID_CurIndex].objProperty.setProperty(n);
                // A new main document invalidates any earlier work copy, so the next merge
                // prepares a fresh one.
                bMergePrepared = false;

                object readOnly = false;
                object isVisible = true;
                object saveChanges = false;
                object oMissing = System.Reflection.Missing.Value;
                // checkWordObj returning true means Word is already embedded. The variable name
                // reads the other way. In that case the current main document is closed without
                // saving, as closeDoc does, to make room for the new one.
                bool bClosed = checkWordObj();
                if (bClosed && (0 == n) && (null != aDocMain))
                {
                    // Problem solved by closing the original document.
                    aDocMain.Close(ref saveChanges, ref oMissing, ref oMissing);
                    aDocMain = null;
                }

                // check if the sFile exists...
                bool bResult = false;

                String sFile = filename;
                if (sFile.Length > 0)
                {
                    // check sFile with current path, too...
                    sFile = clsPropFile.GetFilePath(sFile);
                    bResult = File.Exists(sFile);
                }
                if (bResult)
                {
                    // Set before opening so WordApp_DocumentOpen, raised by this open, does not
                    // wrap the document in an owner form; it is cleared at the end of this branch.
                    bOpening = true;
                    Word.Document newDoc = null;
                    object oSFile = sFile;
                    CreateWordAppObject();
                    // Word is made visible before opening so its window exists to be found by
                    // title and reparented.
                    WordApp.Visible = true;

                    bResult = false;
                    try
                    {
                        // Several Documents open entry points are tried; each is wrapped in its
                        // own try so an exception from one does not prevent the next, and bResult
                        // records whether any call returned.
                        newDoc = WordApp.Documents.Open2002(
                        ref oSFile, ref oMissing, ref readOnly, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref isVisible,
                        ref oMissing, ref oMissing, ref oMissing);
                        bResult = true;
                    }
                    catch { }
                    try
                    {
                        newDoc = WordApp.Documents.Open(
                        ref oSFile, ref oMissing, ref readOnly, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                        ref oMissing, ref oMissing, ref oMissing, ref isVisible,
                        ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                        bResult = true;
                    }
                    catch { }
                    // Open2000 and OpenOld are tried only when every earlier call threw.
                    if (!bResult)
                    {
                        try
                        {
                            newDoc = WordApp.Documents.Open2000(
                                ref oSFile, ref oMissing, ref readOnly, ref oMissing,
                                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                ref oMissing, ref oMissing, ref oMissing, ref isVisible);
                            bResult = true;
                        }
                        catch { }
                    }
                    if (!bResult)
                    {
                        try
                        {
                            newDoc = WordApp.Documents.OpenOld(ref oSFile, ref oMissing, ref readOnly, ref oMissing,
                                ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                ref oMissing, ref oMissing);
                            bResult = true;
                        }
                        catch { }
                    }

                    if (bResult)
                    {
                        // The caption marker for this open. Example: winIDBase "IdentifyME2_5" and
                        // nDocID 0 give "IdentifyME2_5_0", and nDocID becomes 1.
                        winID = winIDBase + "_" + nDocID;
                        nDocID++;
                        Application.DoEvents();
                        WordApp.ShowMe();
                        Application.DoEvents();
                        String s = "";
                        // Polls up to 10 times, one second apart, until a caption can be read, so
                        // a slow start of Word can hold the UI thread for about ten seconds.
                        for (int i = 0; (0 == s.Length) && (i < 10); i++)
                        {
                            try
                            {
                                System.Threading.Thread.Sleep(1000);
                                // With Word already embedded the document window's caption is
                                // read, otherwise the application's caption.
                                if (bClosed)
                                    s = newDoc.ActiveWindow.Caption;
                                else
                                    s = WordApp.Caption;
                            }
                            catch { }
                        }
                        aDocMain = newDoc;
                        aDocWorK = newDoc;
                        // Only the first embedding sets the caption, searches for the window and
                        // reparents it; later opens reuse the window captured then.
                        if (!bClosed)
                        {
                            // Setting the application caption to the unique marker is what lets
                            // FindWordHandle locate this top-level window.
                            WordApp.Caption = winID;
                            Application.DoEvents();
                            Application.DoEvents();
                            FindWordHandle();
                            try
                            {
                                // Ruler display follows the ShowRuler property; failures here and
                                // on the next setting are ignored because they only affect the
                                // view.
                                WordApp.ActiveWindow.ActivePane.DisplayRulers = clsProperty.ToBool(this.propDescs[ID_ShowRuler].objProperty.getCoreValue());
                            }
                            catch { }
                            try
                            {
                                WordApp.ActiveWindow.View.DisplayPageBoundaries = false;
                            }
                            catch { }
                            // Zero means no window with the marker was found; the document stays
                            // open in a separate Word window and checkWordObj keeps returning
                            // false.
                            wordHandle = newHandle;

                            if (wordHandle != IntPtr.Zero)
                            {
                                // Making Word's window a child of this control embeds it;
                                // setWordSize then fits it to the control.
                                SetParent(wordHandle, this.Handle);
                                setWordSize();
                            }
                        }
                    }
                    else
                        clsAppGlobals.NotifyException(this, new System.Exception("Cannot open " + sFile));
                    bOpening = false;
                    return bResult;
                }
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
            // Reached when the file does not exist or an exception was reported above.
            return false;
        }
        /// <summary>
        /// Places the embedded window 3 pixels left of and 30 pixels above the control's origin,
        /// making it 6 pixels wider and 36 taller. Example: a 400 x 300 control gives a window from
        /// x -3 to 403 and y -30 to 306. The flags skip z-order change, activation, redraw and
        /// copying of client bits.
        /// </summary>
        private void setWordSize()
        {
            SetWindowPos(wordHandle, IntPtr.Zero, -3, -30, this.Width + 6, this.Height + 36,
                SWP_ASYNCWINDOWPOS | SWP_DEFERERASE | SWP_NOSENDCHANGING | SWP_NOOWNERZORDER | SWP_NOCOPYBITS | SWP_NOACTIVATE | SWP_NOREDRAW | SWP_NOZORDER);
        }

        /// <summary>
        /// Follows size changes of the control; skipped when nothing is embedded or when the change
        /// came from WordApp_WindowSize, which sets bIsResizing itself.
        /// </summary>
        private void Word10_Resize(object sender, System.EventArgs e)
        {
            if ((wordHandle != IntPtr.Zero) && (!bIsResizing))
            {
                bIsResizing = true;
                setWordSize();
                bIsResizing = false;
            }
        }

        /// <summary>
        /// Called first from OnClosing; it currently does nothing.
        /// </summary>
        private void restoreSettings()
        {
        }

        /// <summary>
        /// Clears the working document first, closes the main document without saving after a 100
        /// ms pause, then closes every owner form and drops the array, leaving DocCount at 0.
        /// </summary>
        private void closeDoc()
        {
            object oMissing = System.Reflection.Missing.Value;
            object saveChanges = false;
            aDocWorK = null;
            if (null != aDocMain)
            {
                System.Threading.Thread.Sleep(100);
                aDocMain.Close(ref saveChanges, ref oMissing, ref oMissing);
                aDocMain = null;
            }
            if (null != docForms)
            {
                int n = docForms.Length;
                for (int i = 0; i < n; i++)
                {
                    if (null != docForms[i])
                    {
                        if (!docForms[i].IsDisposed)
                            docForms[i].Close();
                        docForms[i] = null;
                    }
                }
                docForms = null;
            }
        }

        /// <summary>
        /// Runs only when Word is embedded and running; it closes the documents and forgets the
        /// automation object, and only the reference is dropped here.
        /// </summary>
        private void closeWord()
        {
            if (checkWordObj() && (null != WordApp))
            {
                try
                {
                    closeDoc();
                }
                catch (Exception e)
                {
                    clsAppGlobals.NotifyException(this, e);
                }
                WordApp = null;
            }
        }

        #endregion

        #region Well-Known Methods

        /// <summary>
        /// Layout of the Win32 rectangle filled by GetWindowRect, in screen pixels.
        /// </summary>
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        /// <summary>
        /// Win32 SetWindowPos flags and insert-after values; setWordSize combines several of them
        /// with bitwise OR.
        /// </summary>
        public const int SWP_NOZORDER = 0x0004;
        public const int SWP_SHOWWINDOW = 0x0040;
        public const int HWND_TOP = 0x0000;
        public const int HWND_BOTTOM = 0x0001;
        public const int SWP_ASYNCWINDOWPOS = 0x4000;
        public const int SWP_HIDEWINDOW = 0x0080;
        public const int SWP_NOACTIVATE = 0x0010;
        public const int SWP_NOSIZE = 0x0001;
        public const int SWP_NOMOVE = 0x0002;
        public const int SWP_NOSENDCHANGING = 0x0400;
        public const int SWP_NOREDRAW = 0x0008;
        public const int SWP_NOOWNERZORDER = 0x0200;
        public const int SWP_NOCOPYBITS = 0x0100;
        public const int SWP_DEFERERASE = 0x2000;

        /// <summary>
        /// Hand-off from Word's open and new-document handlers to _loadWord on the UI thread; with
        /// one slot, a second event before _loadWord runs overwrites the first document.
        /// </summary>
        private bool bIsNewDoc = false;
        private Word.Document newDoc = null;
        /// <summary>
        /// Handle of the Word window reparented into this control; Zero means nothing is embedded.
        /// </summary>
        private IntPtr wordHandle = IntPtr.Zero;
        /// <summary>
        /// Scratch values for EnumWindowCallBack: the window being inspected and its title buffer.
        /// </summary>
        private IntPtr windowHandle;
        private StringBuilder sb;
        /// <summary>
        /// Result of the latest FindWordHandle call; Zero when no window matched.
        /// </summary>
        private IntPtr newHandle = IntPtr.Zero;
        /// <summary>
        /// Stored for the framework and used by OnDeserialize to build winIDBase.
        /// </summary>
        private int nParentID = 0;

        /// <summary>
        /// Win32 user32 and kernel32 imports used to find, reparent, position and close Word's
        /// top-level window.
        /// </summary>
        [DllImport("user32.Dll", EntryPoint = "IsWindow")]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.Dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// The second argument is passed through to each callback invocation as lParam.
        /// </summary>
        [DllImport("user32.Dll", EntryPoint = "EnumWindows")]
        public static extern int EnumWindows(IECallBack x, int y);

        [DllImport("User32.Dll", EntryPoint = "GetWindowText")]
        public static extern void GetWindowText(int h, StringBuilder s, int nMaxCount);

        [DllImport("User32.Dll", EntryPoint = "GetClassName")]
        public static extern void GetClassName(int h, StringBuilder s, int nMaxCount);

        /// <summary>
        /// Posted by onWordQuit to close Word's window after detaching it.
        /// </summary>
        const int WM_CLOSE = 0x0010;

        [DllImport("User32.Dll", EntryPoint = "PostMessage")]
        public static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("User32.Dll", EntryPoint = "SetParent")]
        public static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("User32.Dll", EntryPoint = "SetWindowPos")]
        public static extern int SetWindowPos(
         IntPtr hwnd,             // window handle
         IntPtr hWndInsertAfter,  // placement-order handle
         int x,                      // horizontal position
         int y,                      // vertical position
         int cx,                     // width
         int cy,                     // height
         int wFlags                  // window-positioning options
        );

        [DllImport("User32.Dll", EntryPoint = "GetWindowRect")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

        [DllImport("kernel32.Dll", EntryPoint = "GetTempPath")]
        public static extern int GetTempPath(
            int nBufferLength,  // size of buffer
            StringBuilder lpBuffer   // temp. path   
        );

        #endregion

        #region Well-Known Properties and Events

        /// <summary>
        /// The setter goes through setProperty, so in run mode after loading it also opens the file
        /// via OnPropertyChange.
        /// </summary>
        public string Filename
        {
            get
            {
                return clsProperty.ToString(this.propDescs[ID_File].objProperty.getCoreValue());
            }
            set
            {
                setProperty(ID_File, null, value);
            }
        }

        /// <summary>
        /// Property IDs are also indexes into propDescs, PROPNames, PROPDescs and the localized
        /// property texts, so their order must match and stay below PropertyCount.
        /// </summary>
        public const short ID_Name = 0;
        public const short ID_Left = 1;
        public const short ID_Top = 2;
        public const short ID_Width = 3;
        public const short ID_Height = 4;
        public const short ID_Visible = 5;
        public const short ID_Enabled = 6;
        public const short ID_TabOrder = 7;
        public const short ID_Cursor = 8;
        public const short ID_File = 9;
        public const short ID_WorkFile = 10;
        public const short ID_DataBind = 11;
        public const short ID_Cancel = 12;
        public const short ID_ShowRuler = 13;
        public const short ID_SavedFile = 14;
        public const short ID_ClosedFile = 15;
        public const short ID_DocCount = 16;
        public const short ID_CurIndex = 17;

        /// <summary>
        /// Word-related event IDs start at 100; EventIDtoIndex maps them to indexes 5 to 11 after
        /// the mouse and key events 0 to 4.
        /// </summary>
        public const int IDE_BeforeSave = 100;
        public const int IDE_BeforeClose = 101;
        public const int IDE_AfterClose = 102;
        public const int IDE_NewDoc = 103;
        public const int IDE_OpenDoc = 104;
        public const int IDE_Resize = 105;
        public const int IDE_Exit = 106;

        /// <summary>
        /// Each event object is created with the ID that EventIDtoIndex maps to its slot in
        /// EPevents.
        /// </summary>
        private clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
        private clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
        private clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
        private clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
        private clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);
        private clsEPEvent eBeforeSave = new clsEPEvent(IDE_BeforeSave);
        private clsEPEvent eBeforeClose = new clsEPEvent(IDE_BeforeClose);
        private clsEPEvent eAfterClose = new clsEPEvent(IDE_AfterClose);
        private clsEPEvent eNewDoc = new clsEPEvent(IDE_NewDoc);
        private clsEPEvent eOpenDoc = new clsEPEvent(IDE_OpenDoc);
        private clsEPEvent eResize = new clsEPEvent(IDE_Resize);
        private clsEPEvent eExit = new clsEPEvent(IDE_Exit);
        /// <summary>
        /// Worker thread that delays the Resize event; a new one is started for each main-window
        /// resize.
        /// </summary>
        private Thread thFireResize = null;

        // This design-time object is owned by this graphical object.
        private IEPUIDesigner grpOwner = null;

        /// <summary>This property is called by fw to show the default image in the tool box. The Image object will be destoried by ownership
        /// when the designer is destroied.</summary>
        private System.Drawing.Image instImg = null;
        /// <summary>
        /// Control ID assigned by the framework and used with ParentID to build winIDBase.
        /// </summary>
        private int nID = 0;
        /// <summary>
        /// Dirty flag for design mode only; both OnPropertyChange and the Changed setter change it
        /// only when not in run mode.
        /// </summary>
        private bool bDirty = false;
        #endregion

        #region Events

        /// <summary>
        /// Method IDs index objMethods and select the case in DO; MethodCount must be one more than
        /// the highest ID.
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
        private const int IDM_Execute = 11;
        private const int IDM_SaveAs = 12;
        private const int MethodCount = 13;

        /// <summary>
        /// Sizes the static event name and description arrays and EPevents; must equal the number
        /// of entries initMethodEventNames and initEvents fill.
        /// </summary>
        private static short eventCount = 12;
        private static string[] EventNames = new string[eventCount];
        private static string[] EventDescs = new string[eventCount];
        /// <summary>
        /// Method descriptions are static and shared by all instances; getMethod rebinds their
        /// owner to the instance that asks.
        /// </summary>
        private static clsMethod[] objMethods = new clsMethod[MethodCount];

        private static string TYPENAME;
        private static string sDesc;

        /// <summary>This property is called by fw to show the default image in the tool box.
        /// This image object will be destroyed when the initialall program ends. So this
        /// image object is shared by all the instance of the class.</summary>
        private static System.Drawing.Image DefImg;

        /// <summary>
        /// Fills the default English event names, descriptions and method definitions that
        /// InitUIRes turns into localizable texts; it must run before InitUIRes.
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
            EventNames[5] = "BeforeSave";
            EventDescs[5] = "Occurs before saving to file. You may set Cancel property to True to cancel the save. Cancel property is always set to False before firing this event by the system. This only works for the newest version of Microsoft Word due to a bug. See http://support.microsoft.com/default.aspx?kbid=830519";
            EventNames[6] = "BeforeClose";
            EventDescs[6] = "Occurs before closing a document. The ClosedFile property indicates the file name being closed.";
            EventNames[7] = "AfterClose";
            EventDescs[7] = "Occurs after closing a documnet. The ClosedFile property indicates the file name closed.";
            EventNames[8] = "NewDoc";
            EventDescs[8] = "Occurs when a new document is created.";
            EventNames[9] = "OpenDoc";
            EventDescs[9] = "Occurs when an existing document is opened.";
            EventNames[10] = "Resize";
            EventDescs[10] = "Occurs when the size of this performer changes due to the size of the main document window changes.";
            EventNames[11] = "Exit";
            EventDescs[11] = "Occurs when the user closes the Word.";

            // SetProp takes two parameters: a property picker limited to this object's own
            // properties, and the value to assign.
            objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
            objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
            clsPropPerformerPropDesc cppd = new clsPropPerformerPropDesc();
            cppd.bRestrictToOwner = true;
            cppd.nAttributes = clsPropertyDesc.ATT_NeedValue;
            cppd.bAllowInPlaceEdit = false;
            objMethods[IDM_SetProp].setParameterType(0, cppd);
            objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
            objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

            objMethods[IDM_OpenFile] = new clsMethod("OpenFile", "Open a Word document.", IDM_OpenFile, 1);
            objMethods[IDM_OpenFile].setParamDesc(0, "File", "The Word document file.");
            // The file parameter is configured for opening rather than saving.
            clsPropFileDesc cpfd = new clsPropFileDesc(0, false, "");
            cpfd.bForSave = false;
            objMethods[IDM_OpenFile].setParameterType(0, cpfd);
            objMethods[IDM_SaveFile] = new clsMethod("SaveFile", "Save changes.", IDM_SaveFile, 0);
            objMethods[IDM_Print] = new clsMethod("Print", "Print the document.", IDM_Print, 0);

            objMethods[IDM_MergeField] = new clsMethod("MergeField", "Merge fields from a Data Table into the Word document.", IDM_MergeField, 1);
            objMethods[IDM_MergeField].setParamDesc(0, "DataTable", "The Data Table to get the fields from.");
            // The performer parameter only accepts table performers, which mergeField and
            // mergeQuoteField read data from.
            clsPropPerformerDesc cpd = new clsPropPerformerDesc(0, false, null);
            cpd.tpPerformer = typeof(CyvoLix.EPTable);
            objMethods[IDM_MergeField].setParameterType(0, cpd);

            objMethods[IDM_MergeQuote] = new clsMethod("MergeQuote", "Merge Quote fields from a Data Table into the Word document.", IDM_MergeQuote, 1);
            objMethods[IDM_MergeQuote].setParamDesc(0, "DataTable", "The Data Table to get the fields from. The first field is the Quote field name, the second field is the quote field value.");
            cpd = new clsPropPerformerDesc(0, false, null);
            cpd.tpPerformer = typeof(CyvoLix.EPTable);
            objMethods[IDM_MergeQuote].setParameterType(0, cpd);

            objMethods[IDM_SetCellPic] = new clsMethod("CellPicture", "Set a picture in a cell of a table.", IDM_SetCellPic, 4);
            objMethods[IDM_SetCellPic].setParamDesc(0, "File", "The picture file.");
            cpfd = new clsPropFileDesc(0, false, "");
            objMethods[IDM_SetCellPic].setParameterType(0, cpfd);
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
            cpd = new clsPropPerformerDesc(0, false, null);
            // The CopyDataGrid parameter accepts DataGrid performers; DO checks again that the
            // performer's Owner is a DataGrid.
            cpd.tpPerformer = typeof(System.Windows.Forms.DataGrid);
            objMethods[IDM_CopyGrid].setParameterType(0, cpd);
            objMethods[IDM_CopyGrid].setParamDesc(1, "Table", "The index indicating the table");
            objMethods[IDM_CopyGrid].setParameterType(1, new clsPropertyDesc(1, false, 1));
            objMethods[IDM_CopyGrid].setParamDesc(2, "Row", "The row number to start copying");
            objMethods[IDM_CopyGrid].setParameterType(2, new clsPropertyDesc(2, false, 1));
            objMethods[IDM_CopyGrid].setParamDesc(3, "Column", "The column number to start copying");
            objMethods[IDM_CopyGrid].setParameterType(3, new clsPropertyDesc(1, false, 1));

            objMethods[IDM_ReloadFile] = new clsMethod("ReloadFile", "Reload original Word document.", IDM_ReloadFile, 0);

            objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
            // The event parameter of AssignActions starts at the Resize event with a placeholder
            // performer whose control and page IDs are 0.
            clsEventID evt = new clsEventID();
            clsPerformer pfm = new clsPerformer();
            pfm.ControlID = 0;
            pfm.PageID = 0;
            evt.EventID = IDE_Resize;
            evt.EventOwner = pfm;
            clsPropEventDesc pd = new clsPropEventDesc(0, false, evt);
            pd.bWritableEvent = false;
            objMethods[IDM_AssignActs].setParameterType(0, pd);
            objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));

            // BatchExecute runs its actions once per open document through actOnAll.
            objMethods[IDM_Execute] = new clsMethod("BatchExecute", "Execute actions on all open documents. It goes from the first document to the last document, select each document and executes the actions.", IDM_Execute, 1);
            objMethods[IDM_Execute].setParamDesc(0, "Actions", "The actions to be executed for every document.");
            objMethods[IDM_Execute].setParameterType(0, new clsPropActionsDesc());

            objMethods[IDM_SaveAs] = new clsMethod("SaveAs", "Save the current document to a different file name.", IDM_SaveAs, 1);
            objMethods[IDM_SaveAs].setParamDesc(0, "Filename", "The new file name for the document.");
            objMethods[IDM_SaveAs].setParameterType(0, new clsPropertyDesc());
        }
        /// <summary>
        /// Maps an event ID to its index in EPevents and the name arrays; unknown IDs return -1.
        /// Example: IDE_OpenDoc (104) gives 9.
        /// </summary>
        public static int EventIDtoIndex(int ID)
        {
            int i = -1;
            int n = ID;
            switch (n)
            {
                case 0:
                    i = 0;
                    break;
                case 1:
                    i = 1;
                    break;
                case 2:
                    i = 2;
                    break;
                case 3:
                    i = 3;
                    break;
                case 4:
                    i = 4;
                    break;
                case IDE_BeforeSave:
                    i = 5;
                    break;
                case IDE_BeforeClose:
                    i = 6;
                    break;
                case IDE_AfterClose:
                    i = 7;
                    break;
                case IDE_NewDoc:
                    i = 8;
                    break;
                case IDE_OpenDoc:
                    i = 9;
                    break;
                case IDE_Resize:
                    i = 10;
                    break;
                case IDE_Exit:
                    i = 11;
                    break;
            }
            return i;
        }

        /// <summary>
        /// Replaces the event object at an index without a range check, so an index outside 0 to
        /// eventCount-1 throws.
        /// </summary>
        public void SetEventObject(int index, IEvent ev)
        {
            EPevents[index] = ev;
        }
        private IEvent[] EPevents = new IEvent[Word11.eventCount];
        /// <summary>
        /// Fills EPevents in the order EventIDtoIndex expects, gives owner-aware events this
        /// control as owner, and forwards the control's own mouse and key events to the first five
        /// event objects.
        /// </summary>
        private void initEvents()
        {
            EPevents[0] = eMouseDown;
            EPevents[1] = eMouseMove;
            EPevents[2] = eMouseUp;
            EPevents[3] = eKeyDown;
            EPevents[4] = eKeyUp;
            EPevents[5] = eBeforeSave;
            EPevents[6] = eBeforeClose;
            EPevents[7] = eAfterClose;
            EPevents[8] = eNewDoc;
            EPevents[9] = eOpenDoc;
            EPevents[10] = eResize;
            EPevents[11] = eExit;
            for (int i = 0; i < EPevents.Length; i++)
            {
                IEvent2 e2 = EPevents[i] as IEvent2;
                if (e2 != null)
                    e2.Owner = this;
            }
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(eMouseDown.epMouseHandler);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(eMouseMove.epMouseHandler);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(eMouseUp.epMouseHandler);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(eKeyDown.epKeyHandler);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(eKeyUp.epKeyHandler);
        }

        /// <summary>
        /// Out-of-range indexes return null.
        /// </summary>
        public IEvent getEventByIndex(int Index)
        {
            if ((Index >= 0) && (Index < EPevents.Length))
                return EPevents[Index];
            return null;
        }

        /// <summary>
        /// The shared method object is updated on each call: owner, parameter owners and localized
        /// name and description are set for the calling instance before it is returned.
        /// </summary>
        public clsMethod getMethod(int Index)
        {
            if ((Index >= 0) && (Index < objMethods.Length))
            {
                objMethods[Index].owner = this;
                for (int j = 0; j < objMethods[Index].ParamCount; j++)
                    objMethods[Index].getParameterType(j).SetOwner(this);
                objMethods[Index].SetDescription(
                    clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)Index),
                    clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)Index));
                return objMethods[Index];
            }
            return null;
        }

        #endregion

        #region IPerformer Members

        /// <summary>This is called by the framework to tell this object the run/design mode, such that this object can take appropriate action.</summary>
        public void OnModeChange(bool bRun)
        {	}
        /// <summary>
        /// Run data is neither stored nor returned by this control.
        /// </summary>
        public void setRunData(string dataName, object data)
        {	}

        /// <summary>
        /// One descriptor per property ID, created by initPropertyTypes; the array length is
        /// PropertyCount.
        /// </summary>
        private clsPropertyDesc[] propDescs = new clsPropertyDesc[Word11.PropertyCount];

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


        IEPUIDesigner IPerformer.GroupOwner
        {
            get { return grpOwner; }
            set { grpOwner = value; }
        }

        /// <summary>
        /// This function is called by framework when deserialize an object from a file.
        /// The main purpose of this function is to let the object finish its "load" activity.
        /// </summary>
        public void OnDeserialize()
        {
            // Builds a caption prefix unique to this control from ParentID and ID, then replays
            // OnPropertyChange for properties 1 to 17 so the deserialized values take effect.
            IPerformer pfm = this;
            winIDBase = WinID + pfm.ParentID + "_" + ((Iepid)pfm).ID;
            bool bReload = false;	// doesn't matter here
            for (int i = 1; i < Word11.PropertyCount; i++)	// VERY IMPORTANT!!!!! Causing to adjust position and size according to the deserialized vale.
                ((IProperties)pfm).OnPropertyChange(i, null, ref bReload);
            // Set after the replay, so the File change in the loop does not yet open the file;
            // OnDeserialize2 later replays File once bLoaded is true.
            bLoaded = true;
        }

        /// <summary>
        /// This function returns event name corresponding to the event ID.
        /// </summary>
        public string getEventNameByID(int eventID)
        {
            // The index only checks range; the text comes from the localized event names.
            int idx = EventIDtoIndex(eventID);
            if ((idx >= 0) && (idx < EventNames.Length))
                return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)idx);
            return null;
        }
        /// <summary>
        /// Shuts down Word's documents, then delivers any AfterClose events still queued. While a
        /// drain is running it pumps messages until the drain ends or the queue empties, then
        /// drains the remainder itself.
        /// </summary>
        public void OnClosing()
        {
            restoreSettings();
            closeWord();
            if (null != lstClosedFiles)
            {
                // DoEvents lets a running _afterClose continue; the loop returns once the queue or
                // the list is gone.
                while (true)
                {
                    if (null == lstClosedFiles)
                        return;
                    Application.DoEvents();
                    if (null == lstClosedFiles.First)
                        return;
                    if (!bFireClosed)
                        break;
                    Application.DoEvents();
                }
                // Setting bFireClosed before draining keeps the before-close handler from starting
                // another drain thread while these events fire.
                bFireClosed = true;
                _afterClose();
            }
        }

        /// <summary>
        /// This function is called by framework when the language is changed on the fly
        /// </summary>
        public void OnLanguageChange()
        {
            // Replays the File property; in run mode after loading this calls openFile, which only
            // reselects a file that is already open.
            bool b = false;
            OnPropertyChange(ID_File, null, ref b);
        }

        /// <summary>
        /// This function returns event description corresponding to the event ID.
        /// </summary>
        public string getEventDescByID(int eventID)
        {
            // The index only checks range; the text comes from the localized event descriptions.
            int idx = EventIDtoIndex(eventID);
            if ((idx >= 0) && (idx < EventDescs.Length))
                return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)idx);
            return null;
        }
        /// <summary>
        /// This function is called everytime a method type parameter is changed, so that the object that has
        /// this method can reset the type of other parameters in the same method. If you don't need to reset
        /// type, just leave it blank or return null. No need to do any object refresh in this function.
        /// </summary>
        /// <param name="Method">The method to work on.</param>
        /// <returns></returns>
        public void OnSetMethodParameter(clsMethod Method)
        {	}
        public object getRunData(string dataName)
        {	return null;	}


        /// <summary>This is called by fw when the object is manually created using drag-n-drop from toolbox.</summary>
        public void setDefault()
        {
            // A control dropped from the toolbox takes its framework-assigned instance name as its
            // Name property.
            string defName = ((IPerformer)this).InstanceName;
            propDescs[ID_Name].objProperty.setProperty(defName);
        }

        /// <summary>
        /// This function is called when the user double clicks the method in a popup menu in Runtime Editor, and
        /// the main purpose of this function is to let the method set its parameters using the editor given.
        /// You should implement this in a method that has input parameters. If the method does not need to set
        /// any parameters, simply leave it unimplemented.
        /// </summary>
        /// <param name="Method">The object related to the method to set its parameter.</param>
        /// <param name="objAct">The action object to be modified on completion, the caller will call performer.SetActionDesc(objAct) to set
        /// the description seen on the action menu.</param>
        /// <returns>True or False to let the caller to know the parameters are set and OK.</returns>
        public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
        {
            // Retry tells the caller that this control sets no action parameters through an
            // editor.
            return DialogResult.Retry;
        }

        public void OnRebindData()
        {   }

        /// <summary>
        /// Reported through Version; serialization code can compare it with stored data.
        /// </summary>
        private const short VERSION = 1;

        /// <summary>
        /// This function returns the current version of the object
        /// </summary>
        public short Version
        {
            get { return VERSION; }
        }
        #endregion

        #region ICyvoLix Members

        public int getEventCount()
        {
            // Matches the length of EPevents and the event name arrays.
            return eventCount;
        }

        /// <summary>
        /// This function returns event object corresponding to the event ID.
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public IEvent getEventByID(int eventID)
        {
            // Unknown IDs map to -1 and return null.
            int idx = EventIDtoIndex(eventID);
            if ((idx >= 0) && (idx < EPevents.Length))
                return EPevents[idx];
            return null;
        }

        public int getMethodCount()
        {
            return Word11.MethodCount;
        }

        /// <summary>
        /// Dispatches a framework action by method ID; each case reads and checks its parameters,
        /// and missing or empty values end the case without doing anything. Unknown IDs are
        /// ignored.
        /// </summary>
        public void DO(clsAction objAction, System.Object sender, CyvoLix.EPSTDEventArgs e)
        {
            switch (objAction.nMethodID)
            {
                case IDM_SetProp:	// Set Property
                    // Parameter 0 must hold a performer-property reference; its AdditionalID
                    // selects the entry of a multi-valued property and the matching value.
                    clsPropPerformerProp pp = objAction.methodParams[0] as clsPropPerformerProp;
                    clsPerformerProp pprop = objAction.methodParams[0].getValue() as clsPerformerProp;

                    if ((pprop != null) && (pp != null))
                    {
                        setProperty(pprop.PropertyID, pprop.AdditionalID, objAction.methodParams[1].getCoreValue(pprop.AdditionalID));
                    }
                    break;
                case IDM_OpenFile:	// Open File
                    String sFile;
                    // A null or empty file name skips the open.
                    sFile = objAction.methodParams[0].getCoreValue() as String;
                    if ((sFile != null) && (sFile.Length > 0))
                    {
                        openFile(sFile);
                    }
                    break;
                case IDM_SaveFile:	// Save File
                    saveFile();
                    break;
                case IDM_Print:	// Print
                    printFile();
                    break;
                case IDM_MergeField:	// Merge Field
                    mergeField(objAction.methodParams[0].getCoreValue() as clsPerformer);
                    break;
                case IDM_MergeQuote:	// Merge Quote Field
                    mergeQuoteField(objAction.methodParams[0].getCoreValue() as clsPerformer);
                    break;
                case IDM_SetCellPic:	// Copy Cell Picture
                    {
                        // Parameters are file, table, row and column; a null in any of them stops
                        // the case, and an empty file name is skipped.
                        object wsn = objAction.methodParams[0].getCoreValue();
                        if (wsn != null)
                        {
                            String ws = wsn.ToString();
                            if (ws.Length > 0)
                            {
                                object oTable = objAction.methodParams[1].getCoreValue();
                                if (oTable != null)
                                {
                                    int t = clsProperty.ToInt(oTable);
                                    oTable = objAction.methodParams[2].getCoreValue();
                                    if (oTable != null)
                                    {
                                        int r = clsProperty.ToInt(oTable);
                                        oTable = objAction.methodParams[3].getCoreValue();
                                        if (oTable != null)
                                        {
                                            int c = clsProperty.ToInt(oTable);
                                            SetPictureToCell(t, r, c, ws);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                case IDM_SetCellTxt:	// Copy Cell Text
                    {
                        // Unlike CellPicture, an empty text is allowed, which clears the cell.
                        object wsn = objAction.methodParams[0].getCoreValue();
                        if (wsn != null)
                        {
                            String ws = wsn.ToString();
                            object oTable = objAction.methodParams[1].getCoreValue();
                            if (oTable != null)
                            {
                                int t = clsProperty.ToInt(oTable);
                                oTable = objAction.methodParams[2].getCoreValue();
                                if (oTable != null)
                                {
                                    int r = clsProperty.ToInt(oTable);
                                    oTable = objAction.methodParams[3].getCoreValue();
                                    if (oTable != null)
                                    {
                                        int c = clsProperty.ToInt(oTable);
                                        SetCellText(t, r, c, ws);
                                    }
                                }
                            }
                        }
                        break;
                    }
                case IDM_CopyGrid:	// Copy Data Grid
                    {
                        // The performer's Owner must be a DataGrid; table, row and column follow
                        // as in the cell methods.
                        clsPerformer pfc = objAction.methodParams[0].getCoreValue() as clsPerformer;
                        if (pfc != null)
                        {
                            System.Windows.Forms.DataGrid dg = pfc.Owner as System.Windows.Forms.DataGrid;
                            if (dg != null)
                            {
                                object oTable = objAction.methodParams[1].getCoreValue();
                                if (oTable != null)
                                {
                                    int t = clsProperty.ToInt(oTable);
                                    oTable = objAction.methodParams[2].getCoreValue();
                                    if (oTable != null)
                                    {
                                        int r = clsProperty.ToInt(oTable);
                                        oTable = objAction.methodParams[3].getCoreValue();
                                        if (oTable != null)
                                        {
                                            int c = clsProperty.ToInt(oTable);
                                            CopyDataGrid(dg, t, r, c);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                case IDM_ReloadFile:	// Reload
                    // Reopens the File property; if that file is already open, openFile only
                    // selects it and nothing is reloaded.
                    sFile = clsProperty.ToString(this.propDescs[ID_File].objProperty.getCoreValue());
                    openFile(sFile);
                    break;
                case IDM_AssignActs:	// Assign Actions
                    {
                        // Attaches the task built from the chosen actions to the chosen event of
                        // this control; without a load handler or with an unknown event nothing is
                        // assigned.
                        clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
                        if (eid != null)
                        {
                            clsPerformerActions act = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                            if (act != null)
                            {
                                // Assign events.
                                IEvent ep = (this as IPerformer).getEventByID(eid.EventID);
                                if (ep != null)
                                {
                                    if (null != clsAppGlobals.OnLoadEventHandler)
                                    {
                                        clsTask tsk = clsAppGlobals.OnLoadEventHandler(!act.bIsTask, act.ActionID);
                                        ep.getBaseEvent().setTask(tsk);
                                    }
                                }
                            }
                        }
                        break;
                    }
                case IDM_Execute:	// Execute
                    {
                        clsPerformerActions act = objAction.methodParams[0].getValue() as clsPerformerActions;
                        if (act != null)
                        {
                            actOnAll(act, sender, e);
                        }
                        break;
                    }
                case IDM_SaveAs:
                    // Convert.ToString turns null into an empty string, so the length check is
                    // what skips a missing file name.
                    sFile = Convert.ToString(objAction.methodParams[0].getCoreValue());
                    if (sFile != null && sFile.Length > 0)
                    {
                        saveAs(sFile);
                    }
                    break;
            }
        }

        #endregion

        #region IPerformerRes Members

        /// <summary>
        /// A static variable indicating the category of this performer. It has to be a static function
        /// since the caller wants to know the category before an instance of the performer is created.
        /// </summary>
        public string StaticParentCategory
        {
            // This control reports an empty parent category.
            get { return "";	}
        }
        /// <summary>
        /// An index indicating control ID.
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
        /// <summary>
        /// A static variable indicating the category of this performer. It has to be a static function
        /// since the caller wants to know the category before an instance of the performer is created.
        /// </summary>
        public string StaticCategory
        {
            get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 9); }	// System category
        }
        /// <summary>
        /// A static variable indicating the Performer type name of this performer. It has to be a static function
        /// since the caller wants to know the type name before an instance of the performer is created.
        /// It is important to distinguish a Performer type from other types. It is also suggested that
        /// the Type Name is displayed at the up left corner of a Framework's design window.
        /// </summary>
        public string StaticTypeName
        {
            // The getter returns the localized type name, while the setter writes the shared
            // static TYPENAME.
            get { return clsAppGlobals.objUIText.GetText(objUIType, 0); }
            set { TYPENAME = value; }
        }
        /// <summary>
        /// An image object contains the icon to be shown in a Framework.
        /// </summary>
        public System.Drawing.Image ImageIcon
        {
            // An instance image set through the setter takes precedence over the shared default
            // toolbox image.
            get
            {
                if (instImg != null)
                    return instImg;
                return DefImg;
            }
            set
            { instImg = value; }
        }
        /// <summary>
        /// A static variable indicating the description of this performer. It has to be a static function
        /// since the caller wants to know the description before an instance of the performer is created.
        /// </summary>
        public string StaticDescription
        {
            get { return clsAppGlobals.objUIText.GetText(objUIType, 1); }
            set { sDesc = value; }
        }
        /// <summary>
        /// Name property will be displayed in a red selection in a table.
        /// </summary>
        public string InstanceName
        {
            get
            {
                // A null name is reported as an empty string.
                object o = propDescs[ID_Name].objProperty.getCoreValue();
                if (null == o)
                    return "";
                return o.ToString();
            }
            set
            { 
                // Marks the object changed, which only has an effect in design mode through the
                // Changed setter.
                propDescs[ID_Name].objProperty.setProperty(value);
                ((IProperties)this).Changed = true;
            }
        }
        #endregion

        #region IProperty Members

        /// <summary>
        /// Property IDs run from 0 to 17, so 18 slots; CatID is the category number passed to every
        /// localized text group.
        /// </summary>
        private const short PropertyCount = 18;
        private const ushort CatID = 63;
        private static string[] PROPNames = new string[PropertyCount];
        private static string[] PROPDescs = new string[PropertyCount];
        /// <summary>
        /// Default English property names and descriptions, indexed by the ID constants and fed to
        /// InitUIRes as localizable defaults.
        /// </summary>
        private static void initPropertyNames()
        {
            PROPNames[ID_Name] = "Name";
            PROPDescs[ID_Name] = "Name";
            PROPNames[ID_Left] = "Left";
            PROPDescs[ID_Left] = "Left side position";
            PROPNames[ID_Top] = "Top";
            PROPDescs[ID_Top] = "Top side position";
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
            PROPDescs[ID_File] = "Initial file path for the Word document. If this property is set to a path of an open document then the Index property is changed to point to that open document. But changing Index property will not change this property. To get the file path for the document pointed to by the Index property, use SavedFile property.";
            PROPNames[ID_WorkFile] = "WorkFile";
            PROPDescs[ID_WorkFile] = "File path for generating merged Word document.";
            PROPNames[ID_DataBind] = "DataBind";
            PROPDescs[ID_DataBind] = "Link the property File to a database field.";
            PROPNames[ID_Cancel] = "Cancel";
            PROPDescs[ID_Cancel] = "In responding to BeforeSave event, if you set this property to True, the saving will be canceled.";
            PROPNames[ID_ShowRuler] = "ShowRuler";
            PROPDescs[ID_ShowRuler] = "Determines whether the Ruler should be displayed.";
            PROPNames[ID_SavedFile] = "CurrentFile";
            PROPDescs[ID_SavedFile] = "This property shows the file name of the current document. It might be different from the File property if Save As menu is used by the user.";
            PROPNames[ID_ClosedFile] = "ClosedFile";
            PROPDescs[ID_ClosedFile] = "This property shows the file name of the document being closed at the events BeforeClose and AfterClose. It might be different from the File property if Save As menu is used by the user.";
            PROPNames[ID_DocCount] = "DocCount";
            PROPDescs[ID_DocCount] = "Indicates the number of open documents.";
            PROPNames[ID_CurIndex] = "Index";
            PROPDescs[ID_CurIndex] = "Indicates the current working document. 0 indicates the first document; 1 indicates the second document, and so on.";
        }
        /// <summary>
        /// Initialize the property types. This has to be called when the object is constructed.
        /// </summary>
        private void initPropertyTypes()
        {
            // Name is informational and cannot be changed at run time; setDefault fills it when
            // the control is created from the toolbox.
            propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "Word0");
            this.propDescs[ID_Name].nAttributes = clsPropertyDesc.ATT_InformationOnly;
            this.propDescs[ID_Name].bRuntimeReadOnly = true;
            this.propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true, 0);
            this.propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true, 0);
            this.propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true, 100);
            this.propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true, 100);
            this.propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);
            this.propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true, true);
            this.propDescs[ID_TabOrder] = new clsPropertyDesc(ID_TabOrder, true, 0);
            this.propDescs[ID_Cursor] = new CyvoLix.clsPropCursorDesc(ID_Cursor, true, new CyvoLix.EPCursor());
            // File and WorkFile use file pickers filtered to .doc files; WorkFile is configured as
            // a save target because prepareMerge writes the copy there.
            this.propDescs[ID_File] = new clsPropFileDesc(ID_File, false, "");
            ((clsPropFileDesc)this.propDescs[ID_File]).sTitle = "Select Word file";
            ((clsPropFileDesc)this.propDescs[ID_File]).sFilter = "Word|*.doc";
            this.propDescs[ID_WorkFile] = new clsPropFileDesc(ID_WorkFile, false, "");
            ((clsPropFileDesc)this.propDescs[ID_WorkFile]).sTitle = "Select Work file";
            ((clsPropFileDesc)this.propDescs[ID_WorkFile]).sFilter = "Word|*.doc";
            ((clsPropFileDesc)this.propDescs[ID_WorkFile]).bForSave = true;
            this.propDescs[ID_DataBind] = new PropDataBindDesc(ID_DataBind, false, null);
            this.propDescs[ID_Cancel] = new clsPropBoolDesc(ID_Cancel, false, false);
            this.propDescs[ID_ShowRuler] = new clsPropBoolDesc(ID_ShowRuler, false, true);
            // SavedFile, ClosedFile and DocCount are read-only; the indexer refreshes SavedFile
            // and DocCount on each read, and the close handlers set ClosedFile.
            this.propDescs[ID_SavedFile] = new clsPropertyDesc(ID_SavedFile, false, "");
            this.propDescs[ID_SavedFile].bRuntimeReadOnly = true;
            this.propDescs[ID_SavedFile].bReadOnly = true;
            this.propDescs[ID_ClosedFile] = new clsPropertyDesc(ID_ClosedFile, false, "");
            this.propDescs[ID_ClosedFile].bRuntimeReadOnly = true;
            this.propDescs[ID_ClosedFile].bReadOnly = true;
            this.propDescs[ID_DocCount] = new clsPropertyDesc(ID_DocCount, false, 0);
            this.propDescs[ID_DocCount].bRuntimeReadOnly = true;
            this.propDescs[ID_DocCount].bReadOnly = true;
            // Index stays writable; OnPropertyChange turns its value into the aDocWorK selection.
            this.propDescs[ID_CurIndex] = new clsPropertyDesc(ID_CurIndex, false, 0);
            // Registers this object as owner of its property values with the property system.
            clsProperty.AssignOwner(this);
        }

        /// <summary>
        /// Returns the descriptor for an index after refreshing values that live elsewhere:
        /// position from Location, size from Size only while the Visible property is true,
        /// CurrentFile from the working document and DocCount from docForms. Out-of-range indexes
        /// return null.
        /// </summary>
        public CyvoLix.clsPropertyDesc this[int index]
        {
            get
            {
                CyvoLix.clsPropertyDesc obj = null;
                if ((index >= 0) && (index < propDescs.Length))
                {
                    obj = this.propDescs[index];
                    switch (index)
                    {
                        case ID_Left:
                            obj.objProperty.setProperty(this.Location.X);
                            break;
                        case ID_Top:
                            obj.objProperty.setProperty(this.Location.Y);
                            break;
                        case ID_Width:
                            if (clsProperty.ToBool(this.propDescs[ID_Visible].objProperty.getCoreValue()))
                                obj.objProperty.setProperty(this.Size.Width);
                            break;
                        case ID_Height:
                            if (clsProperty.ToBool(this.propDescs[ID_Visible].objProperty.getCoreValue()))
                                obj.objProperty.setProperty(this.Size.Height);
                            break;
                        case ID_SavedFile:
                            if (aDocWorK != null)
                                obj.objProperty.setProperty(aDocWorK.FullName);
                            break;
                        case ID_DocCount:
                            obj.objProperty.setProperty(DocCount);
                            break;
                    }
                }
                return obj;
            }
        }

        /// <summary>
        /// Returns the descriptor without refreshing the live values the indexer updates.
        /// </summary>
        public clsPropertyDesc GetDescObject(int index)
        {
            if ((propDescs != null) && (index >= 0) && (index < propDescs.Length))
                return propDescs[index];
            return null;
        }

        /// <summary>
        /// Stores a value, with a key for multi-valued properties, and applies it through
        /// OnPropertyChange only when the property accepted it; invalid values change nothing.
        /// </summary>
        public void setProperty(int index, Object key, Object oValue)
        {
            if ((index >= 0) && (index < propDescs.Length))
            {
                bool bValid;
                if (propDescs[index].objProperty.IsMultipleValued())
                    bValid = propDescs[index].objProperty.setProperty(key, oValue);
                else
                    bValid = propDescs[index].objProperty.setProperty(oValue);
                if (bValid)
                {
                    bool bReload = false;
                    OnPropertyChange(index, oValue, ref bReload);
                }
            }
        }

        public int Count
        {
            get
            {return PropertyCount;}
        }

        /// <summary>
        /// Reads through the indexer so position, size, current file and document count are
        /// refreshed before being returned.
        /// </summary>
        public object getProperty(int index, Object key)
        {
            clsPropertyDesc pd = this[index];
            if (pd != null)
            {
                if (pd.objProperty.IsMultipleValued())
                    return pd.objProperty.getCoreValue(key);
                return pd.objProperty.getCoreValue();
            }
            return null;
        }

        /// <summary>
        /// This method is called from the OnNotify to response to Property Change Events. Put your
        /// own property change code in the switch() {...} section.
        /// <param name="index">Which property is changed.</param>
        /// <param name="rawData">The new value of the property.</param>
        /// <param name="bReload">Indicates that this property should not be changed immediately.</param>
        /// </summary>

        private bool bDeserialized = false;
        /// <summary>
        /// Applies a property's stored value to the control; the rawData argument is not read. A
        /// null stored value does nothing. Visibility, enabling, cursor, file and data binding are
        /// applied only in run mode, and any exception is reported rather than thrown.
        /// </summary>
        public void OnPropertyChange(int index, Object rawData, ref bool bReload)
        {
            if ((index >= 0) && (index < PropertyCount))
            {
                try
                {
                    Object oValue = propDescs[index].objProperty.getCoreValue();
                    bool vb;
                    if (oValue != null)
                    {
                        switch (index)
                        {
                            case ID_Left:
                                if (oValue != null)
                                    this.Left = clsProperty.ToInt(oValue);	// Setting location
                                break;
                            case ID_Top:
                                if (oValue != null)
                                    this.Top = clsProperty.ToInt(oValue);	// Setting location
                                break;
                            case ID_Width:
                                if (oValue != null)
                                {
                                    // Zero or negative sizes are ignored, so the control keeps its
                                    // previous width; height below follows the same rule.
                                    int nValue = clsProperty.ToInt(oValue);
                                    if (nValue > 0)
                                        this.Width = nValue;
                                }
                                break;
                            case ID_Height:
                                if (oValue != null)
                                {
                                    int nv = clsProperty.ToInt(oValue);
                                    if (nv > 0)
                                        this.Height = nv;
                                }
                                break;
                            case ID_Visible:
                                if (clsAppGlobals.RunMode)
                                {
                                    vb = clsProperty.ToBool(oValue);
                                    if (vb)
                                        this.Visible = true;
                                    else
                                        this.Visible = false;
                                }
                                break;
                            case ID_Enabled:
                                if (clsAppGlobals.RunMode)
                                {
                                    if (oValue != null) this.Enabled = clsProperty.ToBool(oValue);
                                }
                                break;
                            case ID_TabOrder:	// Set TabOrder
                                if (oValue != null)
                                    this.TabIndex = clsProperty.ToInt(oValue);
                                break;
                            case ID_Cursor:	// Set Cursor
                                if (oValue != null)
                                {
                                    if (clsAppGlobals.RunMode)
                                        this.Cursor = clsPropCursor.ToEPCursor(oValue).cur;
                                }
                                break;
                            // Opening happens only in run mode and after OnDeserialize has set
                            // bLoaded.
                            case ID_File:	// Set File
                                if (clsAppGlobals.RunMode)
                                    if (bLoaded)
                                    {
                                        String sFile = clsProperty.ToString(oValue);
                                        openFile(sFile);
                                    }
                                break;
                            case ID_DataBind:
                                if (clsAppGlobals.RunMode)
                                {
                                    // Existing Windows Forms bindings are cleared, and the
                                    // DataBind object is told to call onRowIndexChange when its
                                    // current row changes.
                                    base.DataBindings.Clear();
                                    DataBind db = propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
                                    if (null != db)
                                    {
                                        db.SetOnRowChange(onRowIndexChange);
                                    }
                                }
                                break;
                            case ID_CurIndex:
                                // 0 selects the main document; k selects docForms[k-1]. Example:
                                // Index 2 selects docForms[1].aDoc. A value outside the array
                                // leaves aDocWorK unchanged.
                                int nIndex = clsProperty.ToInt(oValue);
                                if (nIndex == 0)
                                    aDocWorK = aDocMain;
                                else if (null != docForms)
                                {
                                    nIndex--;
                                    if ((nIndex >= 0) && (nIndex < docForms.Length))
                                    {
                                        aDocWorK = docForms[nIndex].aDoc;
                                    }
                                }
                                break;
                        }
                        // In design mode any applied change marks the object dirty for saving.
                        if (!clsAppGlobals.RunMode)
                            bDirty = true;
                    }
                }
                catch (Exception e)
                {
                    clsAppGlobals.NotifyException(this, e);
                }
            }
        }
        // Take care of the data link issue
        private void onRowIndexChange(object sender, DataRow row, BLOBRow blobRow)
        {
            // When the bound row changes, the bound field's value is resolved to a path and
            // assigned to File, which opens that document in run mode after loading; an empty
            // BoundField does nothing.
            DataBind db = propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
            if ((db != null) && (row != null))
            {
                if (row.ItemArray != null)
                {
                    String boundField = db.BoundField;
                    if (boundField.Length > 0)
                    {
                        String sLink = clsProperty.ToString(row[boundField]);
                        sLink = clsPropFile.GetFilePath(sLink);
                        setProperty(ID_File, null, sLink);
                    }
                }
            }
        }
        /// <summary>
        /// This function takes the property index and returns the property name. The index should
        /// correspond directly to the index used in the property constants defined.
        /// </summary>
        /// <param name="index">The index points to the property name.</param>
        /// <returns></returns>
        public string GetPropertyName(int index)
        {
            // The range check uses the default name array, but the returned text comes from the
            // localized property names.
            if ((index >= 0) && (index < PROPNames.Length))
                return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
            return "";
        }
        /// <summary>
        /// This function takes the property index and returns the description string of that property.
        /// The index should correspond directly to the index used in the property constants defined.
        /// you can leave the description string as an empty string if you like, but the Property
        /// Editor will not be able to show property name as a tool tip.
        /// </summary>
        /// <param name="index">The index points to the property description.</param>
        /// <returns></returns>
        public string GetPropertyDesc(int index)
        {
            // Same pattern as GetPropertyName, using the localized property descriptions.
            if ((index >= 0) && (index < PROPDescs.Length))
                return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
            return "";
        }


        #endregion

        #region ISerializable Members

        /// <summary>
        /// The setter only takes effect in design mode, so run-time changes never mark the object
        /// dirty.
        /// </summary>
        public bool Changed
        {
            get
            {
                return bDirty;
            }
            set
            {
                if (!clsAppGlobals.RunMode)
                    bDirty = value;
            }
        }
        /// <summary>
        /// Serialization is delegated to clsPerformerSerializer.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            clsPerformerSerializer p = new clsPerformerSerializer(this);
            p.Save(info, context);
        }

        /// <summary>
        /// Init must run before Load so the property descriptors exist when the serializer restores
        /// values into them.
        /// </summary>
        protected Word11(SerializationInfo info, StreamingContext context)
        {
            Init();
            clsPerformerSerializer p = new clsPerformerSerializer(this);
            p.Load(info, context);
        }

        /// <summary>
        /// Localized text groups for type, properties, events and methods, built once in InitUIRes
        /// and returned by GetUITexts.
        /// </summary>
        private static clsUIMessages objUIType;
        private static clsUIMessages objUIProperty;
        private static clsUIMessages objUIPropertyDesc;
        private static clsUIMessages objUIEvent;
        private static clsUIMessages objUIEventDesc;
        private static clsUIMessages objUIMethod;
        private static clsUIMessages objUIMethodDesc;

        /// <summary>
        /// Creates the seven localized text groups, each with its own base number under CatID, and
        /// seeds each with the defaults from the static arrays; the method defaults come from
        /// objMethods, so initMethodEventNames must run first.
        /// </summary>
        private static void InitUIRes()
        {
            objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
            objUIType.SetDefault(0, TYPENAME);
            objUIType.SetDefault(1, sDesc);
            objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
            objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
            for (ushort i = 0; i < PropertyCount; i++)
            {
                objUIProperty.SetDefault(i, PROPNames[i]);
                objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
            }
            objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
            objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
            for (ushort i = 0; i < eventCount; i++)
            {
                objUIEvent.SetDefault(i, EventNames[i]);
                objUIEventDesc.SetDefault(i, EventDescs[i]);
            }
            objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
            for (ushort i = 0; i < MethodCount; i++)
            {
                objUIMethod.SetDefault(i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
            }
        }
        #endregion

        #region IUIResource Members

        public IUIText[] GetUITexts()
        {
            // The order of groups here is the order the framework receives them in.
            IUIText[] o = { objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc };
            return o;
        }

        #endregion

        /// <summary>
        /// Resets Cancel to false, raises BeforeSave, and cancels Word's save when a handler set
        /// Cancel to true; SaveAsUI is then also cleared so Word shows no save dialog.
        /// </summary>
        private void WordApp_ApplicationEvents3_Event_DocumentBeforeSave(Word.Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            this.propDescs[ID_Cancel].objProperty.setProperty(false);
            eBeforeSave.epHandler(this, new System.EventArgs());
            if (clsProperty.ToBool(this.propDescs[ID_Cancel].objProperty.getCoreValue()))
            {
                Cancel = true;
                SaveAsUI = false;
            }
        }

        /// <summary>
        /// Ignored while openFile is opening its own document; otherwise the document is stored in
        /// newDoc and a worker thread schedules _loadWord on the form's thread after 100 ms.
        /// </summary>
        private void WordApp_DocumentOpen(Word.Document Doc)
        {
            if (!bOpening)
            {
                newDoc = Doc;
                bIsNewDoc = false;
                th = new System.Threading.Thread(new System.Threading.ThreadStart(thFunLoadWord));
                th.Start();
            }
        }

        /// <summary>
        /// Finds the first owner form whose DocID equals sID, captures the window that currently
        /// carries winID, and hands that handle to the form before it loads Word.
        /// </summary>
        public void findWordWindow(String sID)
        {
            if (null != docForms)
            {
                int n = docForms.Length;
                for (int i = 0; i < n; i++)
                    if ((null != docForms[i]) && (docForms[i].DocID == sID))
                    {
                        FindWordHandle();
                        docForms[i].WordHandle = newHandle;
                        docForms[i].LoadWord();
                        return;
                    }
            }
        }

        /// <summary>
        /// Waits 100 ms on a worker thread, then queues _onResize on the form's thread; with no
        /// form or a disposed form the Resize event is not raised.
        /// </summary>
        private void thFunFireResize()
        {
            System.Threading.Thread.Sleep(100);
            MethodInvoker mC = new MethodInvoker(_onResize);
            System.Windows.Forms.Form frm = this.FindForm();
            if ((null != frm) && (!frm.IsDisposed))
                frm.BeginInvoke(mC);
        }

        private void _onResize()
        {
            eResize.epHandler(this, new System.EventArgs());
        }

        private Thread th = null;
        /// <summary>
        /// Same delay-then-BeginInvoke pattern as the resize path; if the form is missing or
        /// disposed the new document is never wrapped.
        /// </summary>
        private void thFunLoadWord()
        {
            System.Threading.Thread.Sleep(100);
            MethodInvoker mInvoker = new MethodInvoker(_loadWord);
            System.Windows.Forms.Form frm = this.FindForm();
            if ((null != frm) && (!frm.IsDisposed))
                frm.BeginInvoke(mInvoker);
        }

        /// <summary>
        /// Wraps the document held in newDoc in a new owner form: registers it in a docForms slot,
        /// shows it, gives the document window a unique caption, captures that window and fits it
        /// to the form. The document becomes the working document, then NewDoc or OpenDoc is
        /// raised.
        /// </summary>
        private void _loadWord()
        {
            System.Windows.Forms.Form p = this.FindForm();
            frmDocOwner frm = new frmDocOwner();
            frm.DocID = newDoc.FullName;
            frm.IsNewDoc = true;
            AddDocForm(frm);
            frm.Owner = p;
            frm.ownerObj = this;
            frm.aDoc = newDoc;
            frm.Show();
            frm.Text = newDoc.Name;
            // The counter is incremented before building the caption. Example: nDocID 1 gives
            // caption suffix "_2".
            nDocID++;
            winID = winIDBase + "_" + nDocID;
            System.Windows.Forms.Application.DoEvents();
            String s = newDoc.ActiveWindow.Caption;
            newDoc.ActiveWindow.Caption = winID;
            // If no window matches, the form stays without an embedded window but the document is
            // still registered and selected.
            FindWordHandle();
            if (newHandle != IntPtr.Zero)
            {
                frm.SetWordHandle(newHandle);
                frm.setWordSize();
                frm.AdjustSize();
            }
            aDocWorK = newDoc;
            if (bIsNewDoc)
            {
                eNewDoc.epHandler(this, new EventArgs());
            }
            else
            {
                eOpenDoc.epHandler(this, new EventArgs());
            }
        }
        /// <summary>
        /// Unlike WordApp_DocumentOpen there is no bOpening check, so every new document is wrapped
        /// in an owner form.
        /// </summary>
        private void WordApp_ApplicationEvents4_Event_NewDocument(Word.Document Doc)
        {
            bIsNewDoc = true;
            newDoc = Doc;
            th = new System.Threading.Thread(new System.Threading.ThreadStart(thFunLoadWord));
            th.Start();
        }

        /// <summary>
        /// Sets ClosedFile, resets Cancel and raises BeforeClose; if a handler set Cancel, Word's
        /// close is cancelled and nothing is queued. Otherwise the name is queued for AfterClose
        /// and the references to the closing document are dropped.
        /// </summary>
        private void WordApp_ApplicationEvents3_Event_DocumentBeforeClose(Word.Document Doc, ref bool Cancel)
        {
            String sFile = Doc.FullName;
            this.propDescs[ID_ClosedFile].objProperty.setProperty(sFile);
            this.propDescs[ID_Cancel].objProperty.setProperty(false);
            eBeforeClose.epHandler(this, new System.EventArgs());
            if (clsProperty.ToBool(this.propDescs[ID_Cancel].objProperty.getCoreValue()))
            {
                Cancel = true;
                return;
            }
            addClosedFile(sFile);
            // A drain that is already running picks up the new name, so no second delayed thread
            // is started.
            if (!bFireClosed)
            {
                thClose = new System.Threading.Thread(new System.Threading.ThreadStart(thFunFireAfterClose));
                thClose.Start();
            }
            int n = fileOpened(sFile);
            int idx = clsProperty.ToInt(this.propDescs[ID_CurIndex].objProperty.getCoreValue());
            // The working document is forgotten only if it is the one closing. Example: closing
            // docForms[1] gives n 2, and with Index 2 aDocWorK becomes null.
            if (n == idx)
                aDocWorK = null;
            if (n == 0)
                aDocMain = null;
            else if (null != docForms)
            {
                // For a file no longer found, n is -1 and becomes -2 here, so the range check
                // skips the forms.
                n--;
                if ((n >= 0) && (n < docForms.Length) && (null != docForms[n]))
                    if (docForms[n].IsDisposed)
                        docForms[n] = null;
                    else
                        docForms[n].CheckClosing();
            }
        }

        /// <summary>
        /// For the main document, the control takes Word's window size minus 3 pixels in width and
        /// 30 in height, stores it as Width and Height, and raises Resize later. Example: a rect
        /// from 0,0 to 406,336 gives 403 x 306. For other documents the owner form adjusts itself.
        /// </summary>
        private void WordApp_WindowSize(Word.Document Doc, Word.Window Wn)
        {
            int n = fileOpened(Doc.FullName);
            if (0 == n)
            {
                if (!bIsResizing)
                {
                    // Setting this.Size below raises Word10_Resize synchronously, which returns at
                    // once because bIsResizing is true.
                    bIsResizing = true;
                    RECT rect = new RECT();
                    GetWindowRect(wordHandle, ref rect);
                    rect.right -= rect.left + 3;
                    // Non-positive results are ignored, so a minimized or very small Word window
                    // does not shrink the control.
                    if (rect.right > 0)
                    {
                        rect.bottom -= rect.top + 30;
                        if (rect.bottom > 0)
                        {
                            this.propDescs[ID_Width].objProperty.setProperty(rect.right);
                            this.propDescs[ID_Height].objProperty.setProperty(rect.bottom);
                            this.Size = new Size(rect.right, rect.bottom);
                            thFireResize = new System.Threading.Thread(new System.Threading.ThreadStart(thFunFireResize));
                            thFireResize.Start();
                        }
                    }
                    bIsResizing = false;
                }
            }
            else if (null != docForms)
            {
                n--;
                if ((n >= 0) && (n < docForms.Length))
                    if ((null != docForms[n])
                        && (!docForms[n].IsDisposed)
                        && (null != docForms[n].aDoc))

                        docForms[n].AdjustSize();
            }
        }

        public void OnDeserializeFirst0()
        {
        }

        // Called after add-on is deserialized.
        public void OnDeserialize2()
        {
            // Runs only once until ResetDeserialize; replaying File opens the stored document in
            // run mode if OnDeserialize has already set bLoaded.
            if (!bDeserialized)
            {
                bDeserialized = true;
                bool b = false;
                OnPropertyChange(ID_File, null, ref b);
            }
        }

        public void ResetDeserialize()
        {
            // Allows the next OnDeserialize2 call to replay the File property again.
            this.bDeserialized = false;
        }
        /// <summary>Returns a list of public files this control depends on, eg. component3.dll, sound.mpg, each file is separated by a comma.</summary>
        public string DistributionFiles()
        {
            // Comma-separated file names without spaces, as the framework expects for
            // distribution.
            return "Interop.Word.dll,MSWORD.OLB,stdole.dll,office.dll,Microsoft.Vbe.Interop.dll";
        }
    }	// End of Word11
}	// End of namespace
