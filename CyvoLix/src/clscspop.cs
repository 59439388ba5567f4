// email pop3 util
//
// most relevant documentation in cstools POP and MIME
//
using System;
using System.Runtime;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace CyvoLix
{
    /// <summary>
    /// query pop servers for email info
    /// </summary>
    public class clsCSPOP
    {
        #region constants
        private const string CSTOOLS_LICENSE_KEY = "YOUR_CSTOOLS_LICENSE_KEY";
        private const int ERR_POP_INVALID_MSG_NUMBER = 200;
        private const string ERR_SRC_POP = "modPOP";
        private const string ERR_DESC_INVALID_MSG_NUMBER = "Invalid message number";
        private const int ERR_POP_INVALID_FILE_NUMBER = 201;
        private const string ERR_DESC_INVALID_FILE_NUMBER = "Invalid file number";
        private const int POP_ERROR = -1;
        /// <summary>
        /// Several of the MIME calls below report failure as -1, compared against this constant,
        /// while others such as MimeImportMessage, MimeDeleteMessage, MimeExtractFile and
        /// MimeGetAttachedFileName are treated as failed when they return 0.
        /// </summary>
        private const int MIME_ERROR = -1;
        /// <summary>
        /// Marks hPopClient as holding no session; POP_Connected, POP_disconnect and POP_deinit all
        /// test or set this value.
        /// </summary>
        private const int INVALID_CLIENT = -1;
        private const int INVALID_MESSAGE = -1;
        #endregion

        #region .dll functions for pop processing
        /////
        // routines for pop3vb.dll to fix parameter passing problem with .net  
        // basic idea: use normal .net string within c# prg, then copy the return value
        // into .net string from mim32 memory
        /////

        [System.Runtime.InteropServices.DllImport("pop3vb.dll")]
        static extern void pop3vb_getHeader(
            int hMsg,
            string sHeader,
            System.Text.StringBuilder sRet,
            int nSize);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetHwndClient(
            int hWnd);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetClientHwnd(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopDisconnect(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopAsyncNotify(
            int hClient,
            int hWnd,
            int uiMessageId);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern void PopSetLastError(
            int liErrorCode);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetLastError();

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetSocket(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopReadResult(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetResultCode(
            int hClient);

        /// <summary>
        /// Called in a loop after a retrieve command: each call copies up to liMaxBufferSize bytes
        /// into the pinned buffer. The callers here treat the return as the byte count, 0 as end of
        /// data and -1 as an error.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        unsafe static extern int PopRead(
            int hClient,
            byte* strBuffer,
            int liMaxBufferSize);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetTimeout(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopSetTimeout(
            int hClient,
            int liTimeout);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetMessageCount(
            int hClient);

        /// <summary>
        /// Starts retrieval of the 1-based message uiMessage. dwSize receives a size that
        /// POP_downloadMail later uses as the capacity for the message text buffer; the data itself
        /// is pulled with PopRead.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetMessage(
            int hClient,
            int uiMessage,
            ref int dwSize);

        /// <summary>
        /// Like PopGetMessage but for the header only; POP_connect passes a size variable it never
        /// reads afterwards, and reads the header bytes with PopRead.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetMessageHeader(
            int hClient,
            int uiMessage,
            ref int dwSize);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopDeleteMessage(
            int hClient,
            int uiMessage);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopReset(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopIsBlocking(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopCancel(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopSetMultiLine(
            int hClient,
            ref int bMultiline);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetMultiLine(
            int hClient,
            ref int bMultiline);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopEnableEvents(
            int hClient,
            int hWnd,
            int uiMessageId);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopDisableEvents(
            int hClient);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern void PopUninitialize();

        /// <summary>
        /// POP_Init treats a 0 return as failure; the license key constant is passed as the key.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopInitialize(
             string strLicenseKey,
             int dwReserved);

        /// <summary>
        /// Fills strErrorMsg with the text for liErrorCode; savePopError falls back to the numeric
        /// code when this returns 0.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetErrorString(
             int liErrorCode,
             System.Text.StringBuilder strErrorMsg,
             int liMaxErrorMsgSize);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopAsyncConnect(
             string strHostName,
             int uiPort,
             int uiTimeout,
             int hWnd,
             int uiMessageId);

        /// <summary>
        /// Returns the client handle that every later Pop call takes, or -1 on failure, as
        /// POP_connect checks.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopConnect(
             string strHostName,
             int uiPort,
             int uiTimeout);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopCommand(
             int hClient,
             string strCommand,
             string strParameter);

        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopGetResultString(
             int hClient,
             System.Text.StringBuilder strResult,
             int liMaxResultSize);

        /// <summary>
        /// A -1 return makes POP_connect drop the session it just opened.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("cspopL32.dll")]
        static extern int PopLogin(
             int hClient,
             string strUserName,
             string strPassword);
        #endregion

        #region .dll functions for MIME
        /////
        // routines for csmsgL32.dll to fix parameter passing problem with .net  
        // basic idea: use normal .net string within c# prg, then copy the return value
        // into .net string from mim32 memory
        /////
        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeSetMessageHeader(
            int hMessage,
            string strHeader,
            string strValue);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeCreateMessage();

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeCreateMessagePart(
            int hMessage);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeSetMessagePart(
            int hMessage,
            int liPart);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeExportMessage(
            int hMessage,
            string strFileName);
        /// <summary>
        /// Reads a message file written by PopRead into the MIME handle so that headers, text and
        /// parts can be queried from it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeImportMessage(
            int hMessage,
            string strFileName);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeGetLastError();

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeGetErrorString(
            int liErrorCode,
            System.Text.StringBuilder strErrorMsg,
            int liMaxErrorMsgSize);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeGetMessagePartCount(
            int hMessage);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeGetAttachedFileName(
            int hMessage,
            System.Text.StringBuilder strFileName,
            int liMaxFileNameLen);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeSetMessageText(
            int hMessage,
            int nOffset,
            string strText);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeAttachFile(
            int hMessage,
            string strFileName);

        /// <summary>
        /// Both callers pass offset 0 and use the StringBuilder capacity as the maximum length, so
        /// the text is copied from the start of the current part.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeGetMessageText(
            int hMessage,
            int dwOffset,
            System.Text.StringBuilder strBuffer,
            int dwMaxBufferLen);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeDeleteMessage(
            int hMessage);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeExtractFile(
            int hMessage,
            string strFileName);

        /// <summary>
        /// MIME_Init treats a non-zero return as success and caches that in bMIMEinitOK.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern int MimeInitialize(
            string strLicenseKey,
            int dwReserved);

        [System.Runtime.InteropServices.DllImport("csmsgL32.dll")]
        static extern void MimeUninitialize();

        #endregion

        #region .dll functions to generic windows .net

        /// <summary>
        /// Win32 call that copies the Windows folder path into lpBuffer and returns its length, or
        /// 0 on failure; getWindowsDir ignores the return and uses whatever the buffer holds.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        public static extern int GetWindowsDirectory(
            System.Text.StringBuilder lpBuffer,
            int nSize);
        #endregion
        #region private variables

        /// <summary>
        /// Set only by MIME_Init and cleared only by MIME_deinit, so repeated init calls do not
        /// initialize the MIME library twice.
        /// </summary>
        private bool bMIMEinitOK = false;
        /// <summary>
        /// Session handle from PopConnect; INVALID_CLIENT whenever no connection is open. POP_Init
        /// sets it to INVALID_CLIENT before anything else, which replaces the field's default of 0.
        /// </summary>
        private int hPopClient;
        /// <summary>
        /// True only when both the POP and the MIME library initialized; POP_deinit tears the
        /// libraries down only in that case.
        /// </summary>
        private bool bInitOK = false;
        /// <summary>
        /// Single shared error text that most methods overwrite, so it must be read through
        /// POP_getLastErr right after the call that failed.
        /// </summary>
        private string strLastErr = "";
        #endregion

        #region public variables
        /// <summary>
        /// Passed unchanged to PopConnect together with host and timeout.
        /// </summary>
        public int m_nPort = 0;
        public int m_nTimeout = 60;
        public string m_sHost = "";
        public string m_sUser = "";
        public string m_sPassword = "";
        /// <summary>
        /// Folder for the temporary message buffer files; POP_Init picks the first writable
        /// candidate of a fallback chain.
        /// </summary>
        public string m_sMailPath = "";
        public string m_sAttachPath = "";
        /// <summary>
        /// One record per server message: index i holds server message i + 1. Null when no messages
        /// are listed.
        /// </summary>
        public MAIL_RCV_REC[] rcvMails = null;
        /// <summary>
        /// Upper bound that every indexed accessor checks against; it is the length of rcvMails
        /// whenever that array exists.
        /// </summary>
        public int m_nMsgCount = 0;
        #endregion
        #region constructor / destructor
        /// <summary>
        /// The result of POP_Init is discarded here, so a failed setup shows only through
        /// POP_getLastErr and not as an exception.
        /// </summary>
        public clsCSPOP()
        {
            initClass();
        }
        /// <summary>
        /// Finalizer that closes any open session and releases both native libraries when the
        /// object is collected.
        /// </summary>
        ~clsCSPOP()
        {
            deinitClass();
        }
        #endregion
        #region public functions

        protected void initClass()
        { // pop class
            // Sets up both native sessions and the mail folder; see POP_Init.
            POP_Init();
        }

        // function dismantles pop internals: cleanup open connections
        protected void deinitClass()
        {  // pop class
            // Disconnects and uninitializes first, because the message list clear below is
            // independent of the native state.
            POP_deinit();
            POP_clearMessages();
        }
        /// <summary>
        /// Returns the text stored by the most recent failing operation; successful calls do not
        /// always clear it.
        /// </summary>
        public string POP_getLastErr()
        {
            return strLastErr;
        }
        /// <summary>
        /// Initializes the POP library, then the MIME library, and keeps both or neither. Only when
        /// both succeed does it choose a writable mail folder and copy it to the attachment path.
        /// The return value is bInitOK.
        /// </summary>
        public bool POP_Init()
        {
            // check status of pop-comm comp
            hPopClient = INVALID_CLIENT;
            bInitOK = false;
            // A failed POP start leaves bInitOK false, so the folder setup below is skipped.
            if (PopInitialize(CSTOOLS_LICENSE_KEY, 0) == 0)
            {
                savePopError();
                strLastErr = "Unable to initialize POP session. " + strLastErr;
            }
            else
            {
                // If MIME cannot start, the POP library is shut down again, so a false result
                // never leaves one library running alone.
                if (MIME_Init() == false)
                {
                    saveMIMEerror();
                    strLastErr = "Unable to initialize MIME session. " + strLastErr;
                    PopUninitialize();
                }
                else
                {
                    bInitOK = true;
                }
            }
            // Folder fallback chain: the executable's folder with Temp appended, then c:\temp,
            // then the Windows folder with temp appended, then temp on the Windows drive. Each
            // failed CheckMakeWriteableFolder overwrites strLastErr through its out parameter.
            if (bInitOK == true)
            {
                // set up folder for email info
                m_sMailPath = clsPathUtil.MakePath(
                    Path.GetDirectoryName(
                        Application.ExecutablePath)) + "Temp";

                if (clsPathUtil.CheckMakeWriteableFolder(m_sMailPath, out strLastErr) == false)
                {
                    // default location now:  c:\temp on Windows
                    m_sMailPath = @"c:\temp";
                    if (clsPathUtil.CheckMakeWriteableFolder(m_sMailPath, out strLastErr) == false)
                    {
                        // so try	$:\WINDOWS\temp
                        StringBuilder sb = new StringBuilder(280);
                        // The buffer holds 280 characters and 279 is passed as the size, keeping a
                        // spare slot; a 0 return stops the chain with m_sMailPath still at
                        // c:\temp.
                        if (clsPathUtil.GetWindowsDirectory(sb, 279) > 0)
                        {
                            m_sMailPath = clsPathUtil.MakePath(sb.ToString()) + "temp";
                            if (clsPathUtil.CheckMakeWriteableFolder(m_sMailPath, out strLastErr) == false)
                            {
                                // last chance try with the windows drive
                                m_sMailPath = m_sMailPath[0] + @":\temp";
                                clsPathUtil.CheckMakeWriteableFolder(m_sMailPath, out strLastErr);
                            }
                        }
                    }
                }

                // use the same writable Email path for attachments
                m_sAttachPath = m_sMailPath;
            }

            // The folder choice does not affect the result; only library initialization does.
            return bInitOK;
        }
        /// <summary>
        /// Rechecks the chosen mail folder on demand and leaves the reason in strLastErr when it
        /// fails.
        /// </summary>
        public bool EmailFolderOK()
        {
            return clsPathUtil.CheckMakeWriteableFolder(m_sMailPath, out strLastErr);
        }
        #endregion
        #region npublic functions

        // function retrieve mime session err info
        private void saveMIMEerror()
        {
            // Holds the code from MimeGetLastError, which is looked up as text below.
            int liError;
            int ret;
            // 512 characters of capacity, with 511 passed as the maximum so the description always
            // fits.
            StringBuilder sb = new StringBuilder(512);

            // get error code
            liError = MimeGetLastError();

            // get error description
            ret = MimeGetErrorString(liError,
                    sb,
                    511);
            // 0 means no description was available, so the numeric code is stored instead; for
            // example code 5 becomes "MIME error code:5".
            if (ret == 0)
            {
                strLastErr = "MIME error code:" + liError.ToString();
            }
            else
            {
                strLastErr = sb.ToString();
            }
        }

        // function retrieve pop session error in string
        private int savePopError()
        {
            // Returns the raw POP error code as well, so POP_downloadMail can tell a -1 read with
            // code 0 from a real failure.
            int liError;
            StringBuilder sb = new StringBuilder(512);

            // Fetched before any other Pop call so that a later call cannot replace the code.
            liError = PopGetLastError();
            if (0 == PopGetErrorString(liError,
                    sb,
                    511))
            {
                strLastErr = "POP error code:" + liError.ToString();
            }
            else
            {
                strLastErr = sb.ToString();
            }
            // Callers that need only the text ignore this return.
            return liError;
        }

        /// <summary>
        /// Order matters: the session is closed while the POP library is still initialized, then
        /// the library is released and the MIME session closed. The message list is cleared even
        /// when nothing was initialized.
        /// </summary>
        public void POP_deinit()
        {
            if (bInitOK == true)
            {
                POP_disconnect();
                PopUninitialize();
                hPopClient = INVALID_CLIENT;
                MIME_deinit();
                bInitOK = false;
            }
            POP_clearMessages();
        }
        /// <summary>
        /// Drops all per-message records; the buffer and attachment files they name stay on disk.
        /// </summary>
        public void POP_clearMessages()
        {
            rcvMails = null;
            m_nMsgCount = 0;
        }
        /// <summary>
        /// Reflects only the stored handle, not whether the server is still reachable.
        /// </summary>
        public bool POP_Connected
        {
            get
            {
                return (hPopClient != INVALID_CLIENT);
            }
        }
        /// <summary>
        /// A missing session counts as success, so this method can be called freely before any
        /// connect.
        /// </summary>
        public bool POP_disconnect()
        {
            int ret;
            if (hPopClient == INVALID_CLIENT)
                return true;
            ret = PopDisconnect(hPopClient);
            if (ret == POP_ERROR)
            {
                savePopError();
                strLastErr = "Error disconnecting pop server. " + strLastErr;
                // The handle is forgotten even when disconnect fails, so no later call reuses a
                // session in an unknown state.
                hPopClient = INVALID_CLIENT;
                return false;
            }
            hPopClient = INVALID_CLIENT;
            return true;
        }
        /// <summary>
        /// Connects and logs in, then builds one record per server message. For each message it
        /// downloads the header into a temp file, imports that file into a MIME handle and copies
        /// Subject, Date, From and To. It returns true once login succeeds; failures on single
        /// messages go to that record's sError and bHeaderOK instead of the return value.
        /// </summary>
        public bool POP_connect()
        {
            int ret;
            int imsg, nsize;
            string smissAddr;
            bool bRet = false;
            // Any earlier session and message list are dropped, so each call starts from a fresh
            // listing.
            POP_disconnect();
            POP_clearMessages();

            // POP_ERROR and INVALID_CLIENT are both -1, so a failed connect already leaves
            // hPopClient marked as unconnected.
            this.hPopClient = PopConnect(m_sHost, m_nPort, m_nTimeout);
            if (this.hPopClient == POP_ERROR)
            {
                savePopError();
                strLastErr = "Failed connecting pop server. " + strLastErr;
                return bRet;
            }
            // login
            ret = PopLogin(this.hPopClient, m_sUser, m_sPassword);
            // On login failure the session just opened is closed so that the handle is not left
            // half-used.
            if (ret == POP_ERROR)
            {
                savePopError();
                strLastErr = "Failed logging in to pop server. " + strLastErr;
                ret = PopDisconnect(hPopClient); // dodgy auth name/pass often dropped 
                if (ret == POP_ERROR)
                {
                    // smissAddr keeps the login error, because savePopError overwrites strLastErr;
                    // both texts end up joined with ".. Error disconnecting pop server. ".
                    smissAddr = strLastErr;
                    savePopError();
                    strLastErr = smissAddr + ".. Error disconnecting pop server. " + strLastErr;
                }
                hPopClient = INVALID_CLIENT;
                return bRet;
            }
            // From here on the method returns true, whatever happens with the individual messages.
            bRet = true;
            // A count of 0 or less leaves rcvMails null; with a negative count every later index
            // check rejects all indexes.
            m_nMsgCount = PopGetMessageCount(this.hPopClient);
            if (m_nMsgCount > 0)
            {
                // POP numbers messages from 1, so slot imsg is fetched as message imsg + 1 below.
                this.rcvMails = new MAIL_RCV_REC[m_nMsgCount];
                for (imsg = 0; imsg < m_nMsgCount; imsg++)
                {
                    this.rcvMails[imsg] = new MAIL_RCV_REC();

                    // Defaults so that each record has defined flags and text even when processing
                    // stops early for it.
                    this.rcvMails[imsg].sError = "";
                    this.rcvMails[imsg].bHeaderOK = false;
                    this.rcvMails[imsg].bMessageOK = false;
                    this.rcvMails[imsg].bMessageDeleted = false;

                    int liSequenceNum;

                    // generate an available temp file to act as message buffer
                    string sTmpBufFile = getTmpFilePath(m_sMailPath, "~ph", "mim");
                    // The record remembers its buffer file; if processing fails the file is left
                    // in place and this path still points to it.
                    this.rcvMails[imsg].mailFile = sTmpBufFile;
                    rcvMails[imsg].attaches = null;

                    // retrieve message header only
                    nsize = 0;
                    // Asks for the header of server message imsg + 1; the bytes are read
                    // afterwards with PopRead.
                    ret = PopGetMessageHeader(this.hPopClient, (imsg + 1), ref nsize);
                    if (ret == POP_ERROR)
                    {
                        savePopError();
                        strLastErr = "Failed getting mail header. " + strLastErr;
                        this.rcvMails[imsg].sError = strLastErr; // save error
                        // Skips this message only; bHeaderOK stays false and the loop continues
                        // with the next one.
                        continue;
                    }

                    // open local file
                    if (File.Exists(sTmpBufFile) == true)
                    {// got to clear the old message
                        // getTmpFilePath picks a name that did not exist when it was checked; any
                        // file present now is removed before writing.
                        File.Delete(sTmpBufFile);
                    }
                    FileStream fs = null;
                    BinaryWriter bw = null;
                    try
                    {
                        fs = new FileStream(sTmpBufFile, FileMode.Create,
                           FileAccess.Write);
                        bw = new BinaryWriter(fs);
                    }
                    catch (Exception ex)
                    {
                        // When the file cannot be opened, the header is not read, and the streams
                        // are closed and set to null so that the block below is skipped.
                        this.rcvMails[imsg].sError = "Error opening mail file. " + ex.Message;
                        if (bw != null)
                            bw.Close();
                        bw = null;
                        if (fs != null)
                            fs.Close();
                        fs = null;
                    }

                    if (bw != null) // file opened successfully
                    {
                        unsafe
                        {
                            // read mail header
                            int liSize = 512;
                            // Set before reading and cleared on any failure below, so afterwards
                            // it tells whether the header was stored and parsed.
                            this.rcvMails[imsg].bHeaderOK = true;
                            // One 512-byte buffer is reused for every chunk; only the count that
                            // PopRead returns is written to the file.
                            byte[] strBuffer = new byte[liSize];
                            while (true)
                            {
                                // The array is pinned only for the duration of each native read so
                                // the runtime cannot move it while PopRead writes into it.
                                fixed (byte* ptr = &strBuffer[0])
                                {
                                    ret = PopRead(this.hPopClient, ptr, liSize);
                                    if (ret == POP_ERROR)
                                    {
                                        savePopError();
                                        this.rcvMails[imsg].sError = "Failed reading mail header. " + strLastErr;
                                        this.rcvMails[imsg].bHeaderOK = false;
                                        break;
                                    }
                                    // 0 bytes ends the header; a 700-byte header, for example,
                                    // takes two reads of 512 and 188 bytes, then a third read
                                    // returning 0.
                                    if (ret == 0)// EOF
                                        break;
                                    bw.Write(strBuffer, 0, ret); // copy the data
                                }
                            }
                            // The file must be closed before MimeImportMessage opens it by name.
                            fs.Flush();
                            bw.Close();
                            fs.Close();
                            if (this.rcvMails[imsg].bHeaderOK == true)
                            {
                                // A fresh MIME handle per message; it is released on every path
                                // below that created it.
                                liSequenceNum = MimeCreateMessage();
                                if (liSequenceNum == MIME_ERROR)
                                {
                                    saveMIMEerror();
                                    this.rcvMails[imsg].sError = "Failed creating message. " + strLastErr;
                                    this.rcvMails[imsg].bHeaderOK = false;
                                }
                                else
                                {
                                    // A 0 return means the file could not be parsed; the handle is
                                    // then freed and the header marked as failed.
                                    ret = MimeImportMessage(liSequenceNum, sTmpBufFile);
                                    if (ret == 0)
                                    {
                                        saveMIMEerror();
                                        this.rcvMails[imsg].sError = "err importing message. " + strLastErr;
                                        ret = MimeDeleteMessage(liSequenceNum);
                                        if (ret == 0)
                                        {
                                            saveMIMEerror();
                                            // Appended to the import error so that both failures
                                            // stay visible in sError.
                                            this.rcvMails[imsg].sError += ".. err deleting message buffer. " + strLastErr;
                                        }
                                        this.rcvMails[imsg].bHeaderOK = false;
                                    }
                                    else
                                    {// get mail header info
                                        // Each header is read through mime_getHeader from the
                                        // imported handle.
                                        this.rcvMails[imsg].Subject = mime_getHeader(liSequenceNum, "Subject");
                                        this.rcvMails[imsg].sDate = mime_getHeader(liSequenceNum, "Date");
                                        // The raw Date text is kept in sDate and parsed
                                        // separately, so a date that cannot be parsed still leaves
                                        // the original string.
                                        this.rcvMails[imsg].date = POP_ToDateTime(rcvMails[imsg].sDate);
                                        this.rcvMails[imsg].sender = mime_getHeader(liSequenceNum, "From");
                                        this.rcvMails[imsg].receiver = mime_getHeader(liSequenceNum, "To");
                                        this.rcvMails[imsg].bHeaderOK = true;
                                        // The handle is freed once the four headers are copied; a
                                        // failure here is noted in sError but keeps bHeaderOK
                                        // true.
                                        ret = MimeDeleteMessage(liSequenceNum);
                                        if (ret == 0)
                                        {
                                            saveMIMEerror();
                                            this.rcvMails[imsg].sError += ".. err deleting message buffer. " + strLastErr;
                                        }
                                    }
                                }
                            }

                            // file done
                            if (this.rcvMails[imsg].bHeaderOK == true)
                            {
                                // The buffer file is removed only after a successful parse; delete
                                // errors are ignored, and mailFile keeps pointing at the removed
                                // path.
                                try
                                {
                                    if (File.Exists(this.rcvMails[imsg].mailFile) == true)
                                        File.Delete(this.rcvMails[imsg].mailFile);
                                }
                                catch
                                {
                                }
                            }
                        } /// end unsafe
                    }
                }
            }
            // true means connected and logged in; check RCV_HeaderOK and RCV_Error for each
            // message.
            return bRet;
        }

        /// <summary>
        /// Tries Convert.ToDateTime first, which uses the current culture. If that throws, it
        /// parses a mail date of the form "weekday, day month year hour:minute:second zone" by
        /// hand. The zone is never applied, so the result is the clock time as written in the
        /// header. Any failure returns the fixed default set below.
        /// </summary>
        public static System.DateTime POP_ToDateTime(string sDate)
        {
            DateTime dtObj;
            try
            {
                dtObj = Convert.ToDateTime(sDate);
                return dtObj;
            }
            catch { }
            // Returned unchanged when the manual parse below throws or finds too few parts.
            dtObj = new DateTime(1900, 1, 1, 0, 0, 0); // default when can't convert
            try
            {
                int uh;
                // Drops an optional weekday prefix up to and including the comma.
                uh = sDate.IndexOf(',');
                if (uh > 0)
                    sDate = sDate.Substring(uh + 1);
                sDate = sDate.Trim();
                uh = sDate.IndexOf(' ');
                if (uh > 0)
                {
                    int nMon = 1;
                    string sM = sDate.Substring(0, uh);
                    sDate = sDate.Substring(uh + 1);
                    sDate = sDate.Trim();
                    // ToUInt16 throws on non-numeric text or values above 65535; the outer catch
                    // then returns the default.
                    int nD = Convert.ToUInt16(sM);
                    uh = sDate.IndexOf(' ');
                    if (uh > 0)
                    {
                        sM = sDate.Substring(0, uh);
                        sDate = sDate.Substring(uh + 1);
                        sDate = sDate.Trim();
                        // Only the first three letters count, so "March" matches "Mar"; the
                        // comparison is case-sensitive.
                        if (sM.Length > 3)
                            sM = sM.Substring(0, 3);
                        // January is not listed because nMon starts at 1, which also makes any
                        // unknown month name, such as "mar" in lower case, become January.
                        if (sM == "Feb")
                            nMon = 2;
                        else if (sM == "Mar")
                            nMon = 3;
                        else if (sM == "Apr")
                            nMon = 4;
                        else if (sM == "May")
                            nMon = 5;
                        else if (sM == "Jun")
                            nMon = 6;
                        else if (sM == "Jul")
                            nMon = 7;
                        else if (sM == "Aug")
                            nMon = 8;
                        else if (sM == "Sep")
                            nMon = 9;
                        else if (sM == "Oct")
                            nMon = 10;
                        else if (sM == "Nov")
                            nMon = 11;
                        else if (sM == "Dec")
                            nMon = 12;
                        // The year token must be followed by a space, so a date with no time part
                        // keeps the default.
                        uh = sDate.IndexOf(' ');
                        if (uh > 0)
                        {
                            sM = sDate.Substring(0, uh);
                            sDate = sDate.Substring(uh + 1);
                            sDate = sDate.Trim();
                            int Yr = Convert.ToUInt16(sM);
                            // Hour and minute are split at colons, for example "14:03:27 +0100"
                            // gives hour 14 and leaves "03:27 +0100".
                            uh = sDate.IndexOf(':');
                            if (uh > 0)
                            {
                                sM = sDate.Substring(0, uh);
                                sDate = sDate.Substring(uh + 1);
                                sDate = sDate.Trim();
                                int Hr = Convert.ToUInt16(sM);
                                uh = sDate.IndexOf(':');
                                if (uh > 0)
                                {
                                    sM = sDate.Substring(0, uh);
                                    sDate = sDate.Substring(uh + 1);
                                    sDate = sDate.Trim();
                                    int Min = Convert.ToUInt16(sM);
                                    // Seconds end at the next space, before the zone, or take the
                                    // rest of the string when no zone follows.
                                    uh = sDate.IndexOf(' ');
                                    if (uh > 0)
                                        sM = sDate.Substring(0, uh);
                                    else
                                        sM = sDate;
                                    int Sec = Convert.ToUInt16(sM);
                                    // The DateTime constructor throws for impossible values such
                                    // as day 31 in month 4; that is caught and the default is
                                    // returned.
                                    dtObj = new DateTime(Yr, nMon, nD, Hr, Min, Sec, 0);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Either the manual parse result or the default; this method does not throw.
            return dtObj;
        }
        // function retrieve mail to a file
        public bool POP_downloadMail(int nMsg)
        {
            StringBuilder sb;
            int ret;
            int liSequenceNum;
            int liMsgSize;
            string tmpFile;
            string smissAddr;
            int liSize;
            int imime;
            int itmp;
            int n;

            // Downloads server message nMsg + 1 into a new buffer file and imports it into a MIME
            // handle. Part 0's text becomes mailBody, further text parts are appended to it, and
            // file parts are extracted into m_sAttachPath. Returns true only when the download and
            // all parts succeed, and stores that in bMessageOK.
            bool bRet = false;
            // A valid index also requires a prior successful POP_connect, since m_nMsgCount is set
            // there.
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                strLastErr = "Invalid message index:" + nMsg.ToString() +
                    ". Current message count:" + m_nMsgCount.ToString();
                return bRet;
            }
            // A message that was fully processed before is not fetched again; one that failed is
            // retried on each call.
            if (this.rcvMails[nMsg].bMessageOK == true)
                return true;
            liMsgSize = 0;
            // liMsgSize receives the size the library reports and is later used as the text buffer
            // capacity.
            ret = PopGetMessage(this.hPopClient, (nMsg + 1), ref liMsgSize);
            if (ret == POP_ERROR)
            {
                savePopError();
                strLastErr = "Failed downloading mail. " + strLastErr;
                return bRet;
            }

            // generate an available temp file to act as message buffer
            tmpFile = getTmpFilePath(m_sMailPath, "~pm", "mim");
            // The record now points to the full-message buffer instead of the header buffer from
            // POP_connect.
            this.rcvMails[nMsg].mailFile = tmpFile;

            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                fs = new FileStream(tmpFile, FileMode.Create,
                   FileAccess.Write);
                bw = new BinaryWriter(fs);
            }
            catch (Exception ex)
            {
                // The error is kept in the record's sError; strLastErr is not changed here.
                this.rcvMails[nMsg].sError = "Error opening mail file. " + ex.Message;
            }
            if (bw != null)
            {
                unsafe
                {
                    liSize = 512;
                    // Assumed true until a read fails below.
                    bRet = true;
                    byte[] strBuffer = new byte[liSize];
                    while (true)
                    {
                        fixed (byte* ptr = &strBuffer[0])
                        {
                            ret = PopRead(this.hPopClient, ptr, liSize);
                            if (ret == POP_ERROR)
                            {
                                // A -1 read with last error 0 ends the loop without a failure,
                                // keeping whatever was written so far.
                                if (savePopError() != 0)
                                {
                                    strLastErr = "Failed retrieving mail. " + strLastErr;
                                    bRet = false;
                                }
                                break;
                            }
                            if (ret == 0)// EOF
                                break;
                            bw.Write(strBuffer, 0, ret); // copy the data
                        }
                    }
                    // Closed before the file is imported by name; a failed read returns here and
                    // leaves the partial buffer file on disk.
                    fs.Flush();
                    bw.Close();
                    fs.Close();
                    if (bRet == false)
                        return bRet;
                }
            }

            // initialize local vars
            strLastErr = "";
            // Needs the MIME session from POP_Init; a failure returns before any handle exists to
            // release.
            liSequenceNum = MimeCreateMessage();
            if (liSequenceNum == MIME_ERROR)
            {
                saveMIMEerror();
                strLastErr = "Failed creating message buffer. " + strLastErr;
                return false;
            }
            // 0 means the buffer file could not be imported; bRet goes false and the handle is
            // still freed at the end.
            ret = MimeImportMessage(liSequenceNum, tmpFile);
            if (ret == 0)
            {
                saveMIMEerror();
                strLastErr = "err importing message. " + strLastErr;
                bRet = false;
            }
            else
            {
                this.rcvMails[nMsg].mailBody = "";
                // Capacity is the size reported by PopGetMessage, so the text of part 0 is read up
                // to that length.
                sb = new StringBuilder(liMsgSize);
                ret = MimeGetMessageText(liSequenceNum, 0, sb, liMsgSize);
                // A -1 result from the text call marks failure here; the handle is still freed at
                // the end.
                if (ret == POP_ERROR)
                {
                    saveMIMEerror();
                    strLastErr = "Error getting mail text. " + strLastErr;
                    bRet = false;
                }
                else
                {
                    this.rcvMails[nMsg].mailBody = sb.ToString();

                    // Part 0 was read as the main text above, so the loop below starts at part 1;
                    // a count of 1 or less means no further parts.
                    imime = MimeGetMessagePartCount(liSequenceNum);
                    if (imime == POP_ERROR)
                    {
                        saveMIMEerror();
                        strLastErr = "Error getting part count. " + strLastErr;
                    }
                    else
                    {
                        // Makes sure the attachment folder exists, is writable and ends with a
                        // backslash before file names are appended to it.
                        verifyAttachPath();
                        bRet = true;
                        // Cleared here; each part failure below appends a message starting with ".
                        // " and sets bRet false, but the loop keeps going.
                        this.rcvMails[nMsg].sError = "";
                        for (itmp = 1; itmp < imime; itmp++)
                        {
                            // Selects the part that the name, text and extract calls below act on.
                            ret = MimeSetMessagePart(liSequenceNum, itmp);
                            if (ret == POP_ERROR)
                            {
                                saveMIMEerror();
                                this.rcvMails[nMsg].sError += ". Error setting part Index to " +
                                    itmp.ToString() + ". " + strLastErr;
                                bRet = false;
                                continue;
                            }
                            sb = new StringBuilder(512);
                            ret = MimeGetAttachedFileName(liSequenceNum, sb, 511);
                            // Parts without a file name are text; their text is appended to
                            // mailBody with no separator.
                            if (ret == 0) // no attached file, TEXT body continue
                            {
                                sb = new StringBuilder(liMsgSize);
                                ret = MimeGetMessageText(liSequenceNum, 0, sb, liMsgSize);
                                if (ret == POP_ERROR)
                                {
                                    saveMIMEerror();
                                    this.rcvMails[nMsg].sError += ". Error getting mail text. " + strLastErr;
                                    bRet = false;
                                    continue;
                                }
                                this.rcvMails[nMsg].mailBody += sb.ToString();
                                continue;
                            }
                            // Only the bare name is kept; for example a part named with a folder
                            // path such as docs\a.txt is saved as a.txt in the attachment folder.
                            tmpFile = attachFileName(sb.ToString());
                            if (tmpFile.Length == 0)
                            {
                                this.rcvMails[nMsg].sError += ". Invalid attachment file name: " + sb.ToString();
                                bRet = false;
                                continue;
                            }
                            // Writes the part to the attachment folder under the bare name.
                            ret = MimeExtractFile(liSequenceNum, m_sAttachPath + tmpFile);
                            if (ret == 0)
                            {
                                saveMIMEerror();
                                this.rcvMails[nMsg].sError += ". Error saving file name. " + strLastErr;
                                bRet = false;
                                continue;
                            }
                            // Lower-cased comparison keeps one list entry when two parts extract
                            // to the same path, for example Report.PDF and report.pdf.
                            bool bInList = false;
                            if (this.rcvMails[nMsg].attaches != null)
                            {
                                // check if already exists an attach with same fname
                                smissAddr = m_sAttachPath + tmpFile;
                                smissAddr = smissAddr.ToLower();
                                for (n = 0; n < this.rcvMails[nMsg].attaches.Length; n++)
                                {
                                    if (this.rcvMails[nMsg].attaches[n].ToLower() == smissAddr)
                                    {
                                        bInList = true;
                                        break;
                                    }
                                }
                            }
                            if (bInList == false)
                            {
                                // The list grows by one slot per new file: a new array one longer
                                // is created and the old entries are copied in.
                                if (this.rcvMails[nMsg].attaches == null)
                                {
                                    n = 0;
                                    this.rcvMails[nMsg].attaches = new string[1];
                                }
                                else
                                {
                                    n = this.rcvMails[nMsg].attaches.Length;
                                    string[] sTmp = new string[n + 1];
                                    for (int itmp2 = 0; itmp2 < n; itmp2++)
                                        sTmp[itmp2] = this.rcvMails[nMsg].attaches[itmp2];
                                    this.rcvMails[nMsg].attaches = sTmp;
                                }
                                this.rcvMails[nMsg].attaches[n] = m_sAttachPath + tmpFile;
                            }
                        }
                        // false here makes the next call download and process the message again.
                        this.rcvMails[nMsg].bMessageOK = bRet;
                    }
                }
            }
            // smissAddr keeps the earlier error text because saveMIMEerror overwrites strLastErr.
            ret = MimeDeleteMessage(liSequenceNum);
            if (ret == 0)
            {
                smissAddr = strLastErr;
                saveMIMEerror();
                strLastErr = smissAddr + ".. err removing messagebuffer. " + strLastErr;
            }
            // The buffer file is removed only after full success; otherwise it stays on disk and
            // mailFile still names it.
            if (bRet == true)
            {
                try
                {
                    if (File.Exists(this.rcvMails[nMsg].mailFile) == true)
                        File.Delete(this.rcvMails[nMsg].mailFile);
                }
                catch { }
            }
            return bRet;
        }
        /// <summary>
        /// The folder is not checked here; verifyAttachPath checks it when attachments are next
        /// saved or the path is read.
        /// </summary>
        public void POP_SetAttachPath(string sDir)
        {
            this.m_sAttachPath = sDir;
        }
        public string POP_GetAttachPath()
        {
            // Returns the checked path, which always ends with a backslash when it is longer than
            // three characters.
            verifyAttachPath();
            return this.m_sAttachPath;
        }
        /// <summary>
        /// Empty path becomes the executable's folder; a folder that fails the write test is
        /// replaced by the Windows folder, which is not tested in turn.
        /// </summary>
        private void verifyAttachPath()
        {
            if (m_sAttachPath.Length == 0)
            {
                m_sAttachPath = Path.GetDirectoryName(Application.ExecutablePath);
            }
            // check directory exists, if not set it to default and return new string
            bool bDir = dirWriteable(m_sAttachPath);
            if (bDir == false)
            {
                m_sAttachPath = makePath(getWindowsDir());
            }
            else
            {// make sure there is a \ at the end of the directory
                // makePath appends the backslash that the extraction code relies on when it
                // concatenates the folder and file name.
                m_sAttachPath = makePath(m_sAttachPath);
            }
        }

        // function remove mail from server
        public bool POP_deleteMail(int nMsg)
        {
            // Same index rule as POP_downloadMail; the server number is nMsg + 1.
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                strLastErr = "Invalid message index:" + nMsg.ToString() +
                    ". Current message count:" + m_nMsgCount.ToString();
                return false;
            }
            // A second call for the same message does not contact the server.
            if (this.rcvMails[nMsg].bMessageDeleted == true)
                return true;
            // Under POP3 a deleted message is only removed when the session ends normally; until
            // then the server still counts it.
            int ret = PopDeleteMessage(this.hPopClient, (nMsg + 1));
            if (ret == POP_ERROR)
            {
                savePopError();
                strLastErr = "Error deleting message. " + strLastErr;
                return false;
            }
            this.rcvMails[nMsg].bMessageDeleted = true;
            return true;
        }

        // function retrieve mail header info
        public void POP_getMailHeader(int nMsg, out string sSubject, out string sFrom, out string sErr)
        {
            // Reports a bad index through sErr rather than an exception, unlike the RCV accessors
            // below.
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                sSubject = "";
                sFrom = "";
                sErr = "Invalid mail index: " + nMsg.ToString();
                return;
            }
            sSubject = this.rcvMails[nMsg].Subject;
            sFrom = this.rcvMails[nMsg].sender;
            // sError holds any header or download failures recorded for this message.
            sErr = this.rcvMails[nMsg].sError;
        }

        // function retrieve mail info:
        public void POP_getMailContent(int nMsg, out string mailInfo, out string smail, out string sAttaches)
        {
            int imissAddr;
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                mailInfo = "";
                smail = "";
                sAttaches = "";
                return;
            }
            // Four lines joined by newline: buffer file path, date in the "u" sortable format (not
            // converted to UTC), sender, receiver.
            mailInfo = this.rcvMails[nMsg].mailFile + "\n" +
                this.rcvMails[nMsg].date.ToString("u") + "\n" +
                  this.rcvMails[nMsg].sender + "\n" +
                  this.rcvMails[nMsg].receiver;
            smail = this.rcvMails[nMsg].mailBody;
            sAttaches = "";
            // Attachment paths are joined by newline, with no leading or trailing separator; empty
            // when there are none.
            if (this.rcvMails[nMsg].attaches != null)
            {
                for (imissAddr = 0; imissAddr < this.rcvMails[nMsg].attaches.Length; imissAddr++)
                {
                    if (sAttaches.Length == 0)
                    {
                        sAttaches = this.rcvMails[nMsg].attaches[imissAddr];
                    }
                    else
                    {
                        sAttaches += "\n" + this.rcvMails[nMsg].attaches[imissAddr];
                    }
                }
            }
            return;
        }

        // function retrieve a mail header info from a message. declared here to fix passing parameter
        public string mime_getHeader(int hMsg, string sHeader)
        {
            // Capacity 512 with 511 passed as the maximum; the result holds whatever the native
            // call copied into the builder.
            StringBuilder sb = new StringBuilder(512);
            pop3vb_getHeader(hMsg, sHeader, sb, 511);
            return sb.ToString();
        }

        /// <summary>
        /// The RCV accessors throw a plain Exception for an index outside 0 to m_nMsgCount - 1, and
        /// otherwise return the stored field.
        /// </summary>
        public string RCV_Subject(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].Subject;
        }
        public string RCV_From(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].sender;
        }
        /// <summary>
        /// The count from the last POP_connect, or 0 after any clear.
        /// </summary>
        public int getMailCount()
        {
            return this.m_nMsgCount;
        }
        public string RCV_To(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].receiver;
        }
        public bool RCV_HeaderOK(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].bHeaderOK;
        }
        public bool RCV_MessageOK(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].bMessageOK;
        }
        public bool RCV_MessageDeleted(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].bMessageDeleted;
        }

        public string RCV_Message(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].mailBody;
        }
        public int RCV_AttachmentCount(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            // No attachments are stored as a null list, which is counted here as 0.
            if (this.rcvMails[nMsg].attaches == null)
                return 0;
            return this.rcvMails[nMsg].attaches.Length;
        }
        public string RCV_Attachment(int nMsg, int nFileIndex)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            // With no attachments, any file index returns an empty string instead of throwing.
            if (this.rcvMails[nMsg].attaches == null)
                return "";
            // Checked only when attachments exist, against the current list length.
            if (nFileIndex < 0 || nFileIndex >= this.rcvMails[nMsg].attaches.Length)
            {
                throw new Exception("Invalid attachment index " + nFileIndex.ToString() +
                    ". Count=" + this.rcvMails[nMsg].attaches.Length.ToString());
            }
            return this.rcvMails[nMsg].attaches[nFileIndex];
        }
        public string RCV_Error(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].sError;
        }
        public DateTime RCV_Date(int nMsg)
        {
            if (nMsg < 0 || nMsg >= m_nMsgCount)
            {
                throw new Exception("Invalid message index " + nMsg.ToString() +
                    ". Count=" + m_nMsgCount.ToString());
            }
            return this.rcvMails[nMsg].date;
        }
        #endregion

        #region auxiliary functions

        // return string with path slash at the end
        public static string makePath(string sDir)
        {
            // Strings of three characters or fewer, such as C:\ or C:, are returned as they are;
            // C:\temp becomes C:\temp\ and C:\temp\ stays unchanged.
            if (sDir.Length > 3)
            {
                // if the path already has a \ at the end return it
                if (sDir[sDir.Length - 1] == '\\')
                    return sDir;
                return sDir + '\\';
            }
            return sDir;
        }

        // string has no slash
        public static string makePathName(string sDir)
        {
            // Inverse of makePath: C:\temp\ becomes C:\temp, while a root such as C:\ keeps its
            // backslash.
            if (sDir.Length > 3)
            {
                // if the path has a \ at the end remove it
                if (sDir[sDir.Length - 1] == '\\')
                    return sDir.Substring(0, sDir.Length - 1);
            }
            return sDir;
        }

        // public static function test that dir exists, and is writtable (actually write a file and removing it)
        public static bool dirWriteable(string sDir)
        {
            bool bWritten = false;
            string sFile;
            int n;
            // Existence is tested on the name without a trailing backslash, while probe files are
            // built on the form with one.
            string sPth = makePathName(sDir);
            string wPath = makePath(sDir);
            if (Directory.Exists(sPth) == false)
            {
                return bWritten;
            }
            // find unused file name in this directory
            n = 0;
            // Tries file names 0, 1, 2 and so on; if 0 and 1 already exist, the probe file is
            // named 2.
            do
            {
                sFile = wPath + n.ToString(); // try 0, 1, 2, ...
                n++;
            }
            while (File.Exists(sFile) == true);

            // open a file for writing and write a short text
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                fs = new FileStream(sFile, FileMode.Create,
                    FileAccess.Write);
                bw = new BinaryWriter(fs);
                // Writing any data confirms the folder accepts files; success is recorded only
                // after the write returns.
                bw.Write("test");
                bWritten = true;
            }
            catch
            {
            }
            finally
            {
                // Streams are closed whether the write worked or not, so the probe file can be
                // deleted below.
                if (bw != null)
                    bw.Close();
                if (fs != null)
                    fs.Close();
            }
            try
            {// remove file however this doesn't alter result
                // The probe file is removed; a failed delete is ignored and the result stays as
                // determined above.
                File.Delete(sFile);
            }
            catch
            {
            }
            return bWritten;
        }
        // to get a filename in the specified directory
        public static string getTmpFilePath(string dirName, string tmpBase, string tmpExt)
        {
            string sTmp;
            string sWinDir;
            // An unwritable folder falls back to the Windows folder, which is not tested.
            if (dirWriteable(dirName) == true)
                sWinDir = makePath(dirName);
            else
            {
                sTmp = getWindowsDir();
                sWinDir = makePath(sTmp);
            }
            int ii = 0;
            while (true)
            {
                // For base ~ph and extension mim the names tried are ~ph0.mim, ~ph1.mim and so on.
                // The first missing one is returned, but it is not created here.
                sTmp = sWinDir + tmpBase + ii.ToString() + "." + tmpExt;
                if (File.Exists(sTmp) == false)
                    break;
                ii += 1;
            }
            return sTmp;
        }

        // reduce an attachment name to its bare file name, without folder or drive parts
        private static string attachFileName(string sName)
        {
            // Cuts everything up to the last backslash, slash or colon, so C:\docs\report.pdf and
            // a/b:report.pdf both give report.pdf.
            int n = sName.LastIndexOfAny(new char[] { '\\', '/', ':' });
            if (n >= 0)
                sName = sName.Substring(n + 1);
            sName = sName.Trim();
            // Names that are empty or made only of dots, such as .., return an empty string, which
            // POP_downloadMail reports as an invalid name.
            if (sName.Trim('.').Length == 0)
                return "";
            return sName;
        }

        // get windows directory
        public static string getWindowsDir()
        {
            // On failure the builder stays empty, so callers get an empty string.
            StringBuilder sb = new StringBuilder(512);
            GetWindowsDirectory(sb, 511);
            return sb.ToString();
        }
        #endregion

        #region mime functions,  only bits necessery for pop-code

        // initialize MIME session
        public bool MIME_Init()
        {
            // Initializes only once; later calls return the cached result.
            if (bMIMEinitOK == false)
            {
                bMIMEinitOK = (MimeInitialize(CSTOOLS_LICENSE_KEY, 0) != 0);
            }
            return bMIMEinitOK;
        }

        // close MIME session
        public void MIME_deinit()
        {
            // Uninitializes only a session that MIME_Init started.
            if (bMIMEinitOK == true)
            {
                MimeUninitialize();
                bMIMEinitOK = false;
            }
        }
        #endregion

        /// <summary>
        /// Stores server and credentials in the public fields, then runs POP_connect, which builds
        /// the header list; the return value is that of POP_connect.
        /// </summary>
        public bool ReceiveMailHeader(string sPOPserver,
            string sUser, string sPassword)
        {
            POP_clearMessages();
            m_sHost = sPOPserver;
            m_sUser = sUser;
            m_sPassword = sPassword;
            return POP_connect();
        }
    }

}
