/*
 * Wraps a native FTP library from CSFTPL32.DLL in a client object that holds one session at a
 * time. The constructor initializes the library. Connect opens a handle, logs in, picks a working
 * folder and switches to image transfers, and the other methods act on that handle until
 * Disconnect or Uninit resets it to FTP_ERROR. GetFileList walks the current remote directory with
 * a first/next loop and copies each native FTPFILESTATUS into FTPFileInfo records and into
 * separate file and folder name arrays. Failures are reported through bool results and the shared
 * sLastError text, which GetLastErrorString fills from the library's last error code.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace CyvoLix
{
    /// <summary>
    /// Read-only record of one remote directory entry as built by GetFileList; its values are fixed
    /// at construction and exposed only through getters.
    /// </summary>
    public class FTPFileInfo
    {
        protected string sName;
        protected DateTime dtTime;
        /// <summary>
        /// Copied from the native dwFileSize field, so it is limited to the int range.
        /// </summary>
        protected int nSize;
        protected bool bIsFolder;

        public FTPFileInfo(string name, DateTime fileTime, int size, 
            bool bFolder )
        {
            sName = name;
            dtTime = fileTime;
            nSize = size;
            bIsFolder = bFolder;

        }
        public string Filename { get { return sName; } }
        public DateTime FileTime { get { return dtTime; } }
        public int FileSize{ get { return nSize; } }
        public bool IsFolder { get { return bIsFolder; } }

    }
    /// <summary>
    /// Keeps one connection handle, a cached copy of the remote working folder path and the results
    /// of the last listing. Every remote call passes nHandle to the library, so Connect must
    /// succeed before the other operations are used.
    /// </summary>
    public class clsCSFTP
    {

        // Declare Enhanced File Transfer functions in the dll.
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpInitialize(String strLicenseKey, 
            int dwReserved);

        [DllImport("CSFTPL32.DLL")]
        private static extern void FtpUninitialize();
        
        /// <summary>
        /// Fills sb with at most iDescriptionLen characters; GetLastErrorString treats a return
        /// above zero as success.
        /// </summary>
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpGetErrorString(
            int nErrorCode,StringBuilder sb, int iDescriptionLen);
        
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpGetLastError();
        
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpLogout(int iHandle);
        
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpDisconnect(int iHandle);
        
        
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpChangeDirectory(int hClient, 
            String strDirectory);
        
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpSetTimeout(int hClient,  int nTimeout);
        
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpConnect(String strHostName, int iPort, 
            int iTimeout);
        

        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpLogin(int nHandle, String strUserName, 
            String strPassword, String strAccount);

        /// <summary>
        /// All callers in this class pass 0 for bAppend.
        /// </summary>
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpGetFile(int nHandle, 
            String strLocalFile,
            String strRemoteFile, int bAppend);

        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpPutFile(
            int nHandle, String strLocalFile,
            String strRemoteFile,int bAppend);

        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpRemoveFile(int hClient, String strFileName);


        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpChangeDirectoryUp(int hClient);


        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpCreateDirectory(int hClient,
            String strDir);


        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpRemoveDirectory(int hClient, 
            String strDir);


        /// <summary>
        /// Passed to FtpSetFileType at the end of Connect to select image transfers.
        /// </summary>
        private const int FILE_TYPE_IMAGE = 2;

        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpSetFileType(int hClient, int liFileType);

        /// <summary>
        /// Serves both as the failure return of most library calls and as the "no session" value of
        /// nHandle, which Connected and Disconnect test.
        /// </summary>
        private const int FTP_ERROR = -1;

        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpOpenDirectory(int hClient, 
            String strDirectory);

        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpGetFirstFile(int hClient,
            ref FTPFILESTATUS udtFileStatus);

        /// <summary>
        /// Unlike FtpGetFirstFile, the listing loop tests this result against zero rather than
        /// FTP_ERROR, and keeps going while it is non-zero.
        /// </summary>
        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpGetNextFile(int hClient,
            ref FTPFILESTATUS udtFileStatus);

        [DllImport("CSFTPL32.DLL")]
        private static extern int FtpCloseDirectory(int hClient);


        /// <summary>
        ///   This structure is used to pass file properties to and from
        ///   the library.
        ///</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FTPFILESTATUS
        {
            /// <summary>
            /// The file name is null terminated string with max 
            /// length of MAX_FILENAME_LENGTH.
            ///</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string szFileName;
            /// <summary> File owner is usually not used if the server is windows. 
            ///</summary> 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string szFileOwner;
            ///<summary>
            /// File group is usually not used if the server is windows.
            ///</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string szFileGroup; 
            ///<summary>
            /// True (non 0) if file is directory.
            ///</summary>
            public int bIsDirectory;
            ///<summary>
            /// File size in bytes.
            ///</summary>
            public int dwFileSize;
            /// <summary>
            /// Number of links (number of sub directories plus 2) if the 
            /// server is *NIX FTP server.
            ///</summary>
            public int dwFileLinks;
            /// <summary>
            /// File version.
            ///</summary>
            public int dwFileVersion;
            ///<summary> 
            /// File permissions if exist. 
            ///</summary>
            public int dwFilePerms;
            /// <summary>
            /// a SYSTEMTIME strucure containing the file date.
            ///</summary>
            public SYSTEMTIME stFileDate;
        };

        ///<summary>
        /// This strucutres is used to transfer date and time of 
        /// files and folders.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            ///<summary>
            /// Year, four digit year, i.e 2001.
            ///</summary>
            public ushort wYear;
            ///<summary>
            /// Month (1 - 12).
            ///</summary>
            public ushort wMonth;
            ///<summary>
            /// Day of the weeh (1 - 7).
            ///</summary>
            public ushort wDayOfWeek;
            ///<summary>
            /// Day (1 - 31).
            ///</summary>
            public ushort wDay;
            ///<summary>
            /// Hours (0 - 23).
            ///</summary>
            public ushort wHour;
            /// <summary>
            /// Minute (0 - 59).
            ///</summary>
            public ushort wMinute;
            ///<summary>
            /// Seconds (0 - 59).
            ///</summary>
            public ushort wSecond;
            /// <summary>
            /// Milliseconds (0 - 999).
            ///</summary>
            public ushort wMilliseconds;
        };
        /// <summary>
        /// Guards Uninit, so FtpUninitialize runs at most once per object.
        /// </summary>
        private bool bFTPInitOK = false;
        protected String sLastError = "";
        /// <summary>
        /// Stays at FTP_ERROR until FtpConnect returns a handle, and is reset to it on every
        /// disconnect or failed login.
        /// </summary>
        protected int nHandle = FTP_ERROR;
        /// <summary>
        /// Read only by Connect, so a change takes effect on the next Connect call.
        /// </summary>
        protected int nPort = 21;
        /// <summary>
        /// Absolute remote path with no trailing slash, where "" stands for the root. Connect,
        /// SetFolder and GotoParentFolder update it only after the server accepts the directory
        /// change.
        /// </summary>
        protected String sWorkingFolder = "";
        /// <summary>
        /// Passed both to FtpConnect and to FtpSetTimeout during Connect.
        /// </summary>
        protected int nTimeout = 10;
        /// <summary>
        /// These three stay null until GetFileList adds an entry, so an empty listing leaves them
        /// null rather than as empty arrays.
        /// </summary>
        protected String[] remoteFiles = null;
        protected String[] remoteFolders = null;
        protected FTPFileInfo[] remoteItems = null;
        protected String sAccount = "";
        /// <summary>
        /// Records the working folder that Connect settled on.
        /// </summary>
        protected String sHomeFolder = "";
        /// <summary>
        /// A failed initialization still yields an object; the error text is kept in sLastError,
        /// and callers must check InitOK.
        /// </summary>
        public clsCSFTP()
        {
            if (FtpInitialize("YOUR-LICENSE-KEY", 0) == 0)
            {
                GetLastErrorString();
                bFTPInitOK = false;
            }
            else
            {
                bFTPInitOK = true;
            }

        }
        /// <summary>
        /// Runs at collection time; because Uninit clears bFTPInitOK, an earlier explicit Uninit
        /// turns this call into a no-op.
        /// </summary>
        ~clsCSFTP()
        {
            this.Uninit();
        }

        public String Account
        {
            get { return sAccount; }
            set { sAccount = value; }
        }
        public int Timeout
        {
            get { return nTimeout; }
            set { nTimeout = value; }
        }
        public bool Connected
        {
            get { return (nHandle != FTP_ERROR); }
        }
        public String FTPFolder
        {
            get { return sWorkingFolder; }
        }

        /// <summary>
        /// Disconnect runs first so the session is closed while the library is still initialized,
        /// and the flag is cleared before FtpUninitialize so a second call does nothing.
        /// </summary>
        public void Uninit()
        {
            if (bFTPInitOK)
            {
                Disconnect();
                bFTPInitOK = false;
                FtpUninitialize();
            }
        }

        public bool InitOK
        {
            get { return bFTPInitOK; }
        }
        public String LastErrorMsg
        {
            get { return (sLastError); }
        }
        public int Port
        {
            get { return nPort; }
            set { nPort = value; }
        }
        public String[] RemoteFiles
        {
            get { return remoteFiles; }
        }

        public String[] RemoteFolders
        {
            get { return remoteFolders; }
        }
        public FTPFileInfo[] RemoteItems
        {
            get { return remoteItems; }
        }
        /// <summary>
        /// The 512-character buffer matches the length passed to the library. sLastError is cleared
        /// first, so when the lookup returns zero or less, both the field and the result are "".
        /// </summary>
        public String GetLastErrorString()
        {
            StringBuilder sbTemp;
            sbTemp = new StringBuilder(512);

            sLastError = "";
            int FTPError = FtpGetLastError();
            int lr=FtpGetErrorString(FTPError, sbTemp, 512);
            if (lr > 0)
            {
                sLastError = sbTemp.ToString();
            }
            return sLastError;
        }
        /// <summary>
        /// Logs out and then drops the connection, ignoring both results; resetting the handle
        /// makes repeated calls harmless.
        /// </summary>
        public void Disconnect()
        {
            if (nHandle != FTP_ERROR)
            {
                FtpLogout(nHandle);
                FtpDisconnect(nHandle);
                nHandle = FTP_ERROR;
            }
        }
        /// <summary>
        /// Returns true only when login and the switch to image type both succeed. If only the
        /// folder change fails, it still returns true with the working folder set to "". sDir must
        /// not be null, since its Length is read. Example: user "bob" and sDir "data/" become
        /// "/bob/data". If the server rejects that, "/data" is tried, and if that also fails the
        /// folder becomes "" and sLastError is set.
        /// </summary>
        public bool Connect(String sHost, String sUser, String sPass, String sDir)
        {
            int lr=0;
            bool bConnected = false;
            // Closes any earlier session so its handle is not lost when nHandle is overwritten.
            Disconnect();
            //connect to server 
            sLastError = "";
            nHandle = FtpConnect(sHost, nPort, nTimeout);
            if (nHandle == FTP_ERROR)
            {
                sLastError = ("Failed connecting to FTP server. " +
                  GetLastErrorString());
            }
            else
            {
                // This result is overwritten by the login result, so only a failed login stops the
                // connect.
                lr = FtpSetTimeout(nHandle, nTimeout);
                lr = FtpLogin(nHandle, sUser, sPass, sAccount);
                if (lr == FTP_ERROR)
                {

                    sLastError =
                      "Failed login to FTP server. " + GetLastErrorString();
                    // Drops the connection without calling FtpLogout, since no login happened, and
                    // marks the object disconnected.
                    FtpDisconnect(nHandle);
                    nHandle = FTP_ERROR;
                }
                else
                {
                    // so far so good, login to server OK,
                    // the last step is to set the working folder to what was 
                    // supplied by the calling program

                    // step1 - set working folder to user's home folder
                    sWorkingFolder = "/" + sUser;
                    // step2 - take out '/' or '\' at end if existed
                    if (sDir.Length > 0)
                    {
                        // Removes one trailing slash or backslash so the joined path has no
                        // trailing separator.
                        if (sDir[sDir.Length - 1] == '\\' ||
                                sDir[sDir.Length - 1] == '/')
                        {
                            // A lone "/" or "\" becomes "", so nothing is appended and the user
                            // folder "/bob" is tried as it is.
                            if (sDir.Length == 1)
                            {
                                sDir = "";
                            }
                            else
                            {
                                sDir = sDir.Substring(0, sDir.Length - 1);
                            }
                        }
                        // step 3 - add sDir to workingdir
                        if (sDir.Length > 0)
                        {
                            // A leading '/' in sDir is kept as the separator, so no doubled slash
                            // is produced.
                            if (sDir[0] == '/')
                            {
                                sWorkingFolder = sWorkingFolder + sDir;
                            }
                            else
                            {
                                sWorkingFolder = sWorkingFolder + "/" + sDir;
                            }
                        }
                    }
                    // First attempt: the folder under "/" plus the user name.
                    lr = FtpChangeDirectory(nHandle, sWorkingFolder);
                    if (lr == FTP_ERROR)
                    {
                        // Fallback: sDir is taken as a path from the root, and an empty sDir means
                        // the root "/" itself.
                        if (sDir.Length > 0)
                        {
                            if (sDir[0] == '/')
                            {
                                sWorkingFolder = sDir;
                            }
                            else
                            {
                                sWorkingFolder = "/" + sDir;
                            }
                        }
                        else
                        {
                            sWorkingFolder = "/";
                        }

                        lr = FtpChangeDirectory(nHandle, sWorkingFolder);
                        if (lr == FTP_ERROR)
                        {
                            // Connect still counts as successful, but the working folder is
                            // cleared to "", which the rest of the class treats as the root.
                            sLastError = "Failed set working directory to <" +
                            sDir + ">. " + GetLastErrorString();
                            sWorkingFolder = "";
                        }
                    }
                    // Trims the root "/" to "", so the root is always stored as "" and SetFolder's
                    // "sWorkingFolder + '/' + name" join gives "/name" rather than "//name".
                    if (sWorkingFolder.Length > 0)
                    {
                        if (sWorkingFolder[sWorkingFolder.Length - 1] == '\\' ||
                                sWorkingFolder[sWorkingFolder.Length - 1] == '/')
                        {
                            if (sWorkingFolder.Length == 1)
                            {
                                sWorkingFolder = "";
                            }
                            else
                            {
                                sWorkingFolder =
                                    sWorkingFolder.Substring(0, sWorkingFolder.Length - 1);
                            }
                        }
                    }

                    sHomeFolder = sWorkingFolder;
                    bConnected = true;
                }
            }
            if (bConnected)
            {
                // Switches to image type for all later transfers; if that fails, the session is
                // closed and Connect returns false.
                lr = FtpSetFileType(nHandle, FILE_TYPE_IMAGE);
                if (lr == FTP_ERROR)
                {
                    GetLastErrorString();
                    Disconnect();
                    bConnected = false;
                }
            }
            return bConnected;
        }
        /// <summary>
        /// sDir is appended below the cached path. For example, "/bob" plus "data" gives
        /// "/bob/data", and the root "" plus "data" gives "/data". The cache is left unchanged when
        /// the server rejects the change.
        /// </summary>
        public bool SetFolder(String sDir)
        {
            // the working folder is absolute, "" for the root
            String sFolder = (sWorkingFolder + "/" + sDir);
            int lr = FtpChangeDirectory(nHandle, sFolder);
            if (lr == FTP_ERROR)
            {
                sLastError = "Failed set working directory to <" + sFolder
                    + ">. " + GetLastErrorString();
                return false;
            }
            sWorkingFolder = sFolder;
            return true;
        }
        /// <summary>
        /// The remote name is the local path without its directory part, so "C:\tmp\a.txt" is
        /// uploaded as "a.txt" into the server's current directory.
        /// </summary>
        public bool putFile(String sLocalFile)
        {
            int lr;
            String sFile;
            bool bCopied = false;

            sFile = Path.GetFileName(sLocalFile);
            
            lr = FtpPutFile(nHandle, sLocalFile, sFile, 0);
            if (lr == FTP_ERROR)
            {
                GetLastErrorString();
            }
            else
            {
                bCopied = true;
            }
            return bCopied;
        }
        /// <summary>
        /// Passes both names through unchanged; on failure only sLastError is updated.
        /// </summary>
        public bool getFile(String sLocalFile, String sRemoteFile)
        {

            int lr;
            bool bCopied = false;

            lr = FtpGetFile(nHandle, sLocalFile, sRemoteFile, 0);
            if (lr == FTP_ERROR)
            {
                GetLastErrorString();
               
            }
            else
            {
                bCopied = true;
            }
            return bCopied;
        }
        /// <summary>
        /// Joins the local folder and the remote name. For a remote name such as "../x", the joined
        /// path resolves outside sLocalFolder, so the method returns false before contacting the
        /// server.
        /// </summary>
        public bool DownloadFile(String sLocalFolder, String sRemoteFile)
        {
            int lr;
            bool bCopied = false;

            String sLocalFile = sLocalFolder + Path.DirectorySeparatorChar + sRemoteFile;
            if (!IsInsideFolder(sLocalFolder, sLocalFile))
            {
                sLastError = "Invalid local file name <" + sLocalFile + ">.";
                return false;
            }
            lr = FtpGetFile(nHandle, sLocalFile, sRemoteFile, 0);
            if (lr == FTP_ERROR)
            {
                GetLastErrorString();
            }
            else
            {
                bCopied = true;
            }
            return bCopied;
        }
        /// <summary>
        /// GetFullPath resolves "." and ".." segments before the comparison. The separator appended
        /// to the base stops "C:\data" from matching "C:\data2\f". The length test rejects a path
        /// equal to the folder itself. The comparison ignores case, and any exception during path
        /// resolution yields false.
        /// </summary>
        private static bool IsInsideFolder(String sFolder, String sFile)
        {
            try
            {
                String sBase = Path.GetFullPath(sFolder + Path.DirectorySeparatorChar);
                String sFull = Path.GetFullPath(sFile);
                return sFull.Length > sBase.Length &&
                    sFull.StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Passes the name to the server as given; a failure is reported only through the result
        /// and sLastError.
        /// </summary>
        public bool DeleteFile(String sFile)
        {
            int lr;
            bool bDeleted = false;
            
            lr = FtpRemoveFile(nHandle, sFile);
            if (lr == FTP_ERROR)
            {
                GetLastErrorString();
                
               
            }
            else
            {
                bDeleted = true;
            }

            return bDeleted;
        }
        /// <summary>
        /// Grows the array by exactly one slot per call, copying the old entries each time. For
        /// example, a fourth name allocates a new array of four and copies the three existing
        /// names.
        /// </summary>
        private void addFile(String sFile)
        {
            int nLen;
            if (remoteFiles == null)
            {
                remoteFiles = new String[1];
                nLen = 0;
            }
            else
            {
                // resize it
                nLen = remoteFiles.Length;
                String[] tmpFiles = new String[nLen + 1];
                for (int i = 0; i < nLen; i++)
                {
                    tmpFiles[i] = remoteFiles[i];
                }
                remoteFiles = tmpFiles;
            }
            remoteFiles[nLen] = sFile;
        }

        /// <summary>
        /// Same one-slot growth as addFile, applied to folder names.
        /// </summary>
        private void addFolder(String sFolder)
        {
            int nLen;

            if (remoteFolders == null)
            {
                remoteFolders = new String[1];
                nLen = 0;
            }
            else
            {
                // resize it
                nLen = remoteFolders.Length;
                String[] tmpFolders = new String[nLen + 1];
                for (int i = 0; i < nLen; i++)
                {
                    tmpFolders[i] = remoteFolders[i];
                }
                remoteFolders = tmpFolders;
            }
            remoteFolders[nLen] = sFolder;
        }

        /// <summary>
        /// Same one-slot growth as addFile, applied to full entry records.
        /// </summary>
        private void addItem(FTPFileInfo item)
        {
            int nLen;
            if (remoteItems == null)
            {
                remoteItems = new FTPFileInfo[1];
                nLen = 0;
            }
            else
            {
                // resize it
                nLen = remoteItems.Length;
                FTPFileInfo[] tmpItems = new FTPFileInfo[nLen + 1];
                for (int i = 0; i < nLen; i++)
                {
                    tmpItems[i] = remoteItems[i];
                }
                remoteItems = tmpItems;
            }
            remoteItems[nLen] = item;

        }

        /// <summary>
        /// Clears all three result arrays first, so a failed open leaves them null. It returns true
        /// even when the first entry cannot be read, so an empty directory and an unreadable first
        /// entry look the same to callers.
        /// </summary>
        public bool GetFileList()
        {
            sLastError = "";
            remoteFiles = null;
            remoteFolders = null;
            remoteItems = null;
            int lr;
            DateTime dt;

            lr = FtpOpenDirectory(nHandle, "");
            if (lr == FTP_ERROR)
            {
                sLastError = "Failed openning directory." + GetLastErrorString();
                return false;
            }
            FTPFILESTATUS udtFileStatus;
            udtFileStatus = new FTPFILESTATUS();
            // The same struct is refilled on each call, and each entry is recorded before the next
            // one is fetched.
            lr = FtpGetFirstFile(nHandle, ref udtFileStatus);

            if (lr != FTP_ERROR)
            {
                do
                {
                    try
                    {
                        // The DateTime constructor throws on out-of-range fields such as month 0,
                        // and the catch substitutes 1 January 1960 so one bad date does not end
                        // the listing.
                        dt = new DateTime(udtFileStatus.stFileDate.wYear,
                                udtFileStatus.stFileDate.wMonth,
                                udtFileStatus.stFileDate.wDay,
                                udtFileStatus.stFileDate.wHour,
                                udtFileStatus.stFileDate.wMinute,
                                udtFileStatus.stFileDate.wSecond,
                                udtFileStatus.stFileDate.wMilliseconds);
                    }
                    catch
                    {
                        dt = new DateTime(1960,1,1,0,0,0,0);
                    }

                    // add to list
                    this.addItem(new FTPFileInfo(udtFileStatus.szFileName, dt, 
                        udtFileStatus.dwFileSize, 
                        (udtFileStatus.bIsDirectory != 0)));

                    if (udtFileStatus.bIsDirectory == 0)
                    {
                        this.addFile(udtFileStatus.szFileName);
                    }
                    else
                    {
                        this.addFolder(udtFileStatus.szFileName);
                    }
                    // Loop while we have more files to list
                } while (FtpGetNextFile(nHandle, ref udtFileStatus) != 0);
            }
            // The close result is ignored; once the directory opened, the method reports success.
            lr = FtpCloseDirectory(nHandle);
            return true;
        }
        /// <summary>
        /// After the server accepts the move, the last segment of the cached path is removed. For
        /// example, "/bob/data" becomes "/bob", and "/bob" becomes "" because its only slash is at
        /// index 0. A cached root "" stays "".
        /// </summary>
        public bool GotoParentFolder()
        {
            int lr;

            lr = FtpChangeDirectoryUp(nHandle);
            if (lr == FTP_ERROR)
            {
                sLastError = ("Failed going to parent directory." + GetLastErrorString());
                return false;
            }
            if (sWorkingFolder.Length > 0)
            {
                int lPos;
                lPos = sWorkingFolder.LastIndexOf('/');
                if (lPos <= 0)
                {
                    sWorkingFolder = "";
                }
                else
                    if (lPos > 0)
                    {
                        sWorkingFolder = sWorkingFolder.Substring(0, lPos);
                    }
            }
            return true;
        }
        /// <summary>
        /// sDir is passed through as given, and the cached working folder does not change.
        /// </summary>
        public bool CreateFolder(String sDir)
        {
            int lr;
            lr = FtpCreateDirectory(nHandle, sDir);
            if (lr == FTP_ERROR)
            {
                sLastError = ("Failed creating directory." + GetLastErrorString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors CreateFolder: the name is passed as given, and a failure leaves a message in
        /// sLastError.
        /// </summary>
        public bool RemoveFolder(String sDir)
        {
            int lr;
            lr = FtpRemoveDirectory(nHandle, sDir);
            if (lr == FTP_ERROR)
            {
                sLastError = ("Failed deleting directory." + GetLastErrorString());
                return false;
            }
            return true;
        }
    }
}
