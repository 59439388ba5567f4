/*
 * Drives a multi-step setup wizard that turns distribution files into either an AutoPlay folder or
 * a cabinet-based package inside a work folder. SetupWizard holds the choices, restores and saves
 * them through EPAppReg, and leads the user through a chain of dialogs in CreateSetup, each of
 * which receives the same SetupWizard through LoadData. A distribution run builds a DistFolder
 * tree of DistFile entries. CollectFiles copies that tree to disk, and writeComReg turns it into
 * numbered entries in autorun.inf. TraceList is a separate serializable list of TraceLog records
 * kept unique by ActionID.
 */
#region Using directives
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CyvoLix;


#endregion


namespace EP
{
    /// <summary>
    /// The public fields are the shared state that the wizard dialogs read and fill through
    /// LoadData. WorkFolder and Root must be set before the copy and autorun methods run, because
    /// those methods dereference both without checks.
    /// </summary>
    public class SetupWizard
    {
        #region fields
        /// <summary>
        /// These are the names of the values kept through reg. ITEM_GUID, ITEM_ProgramGroup and
        /// ITEM_ProgramItem are also used as key names in autorun.inf.
        /// </summary>
        private const string ITEM_TYPE = "Type";
        private const string ITEM_Folder = "Folder";
        private const string ITEM_DesktopTitle = "DesktopTitle";
        private const string ITEM_ProgramGroup = "ProgramGroup";
        private const string ITEM_ProgramItem = "ProgramItem";
        private const string ITEM_PicFile = "PicFile";
        private const string ITEM_SetupMsg = "SetupMsg";
        private const string ITEM_DefaultDir = "DefaultDir";
        private const string ITEM_Title = "Title";
        private const string ITEM_GUID = "GUID";

        /// <summary>
        /// This default stays in place when the stored type is missing or lies outside 0 to 2.
        /// </summary>
        public enumSetupType SetupType = enumSetupType.Package;
        /// <summary>
        /// Collected files, the cabinet and autorun.inf are all written here. In Package mode its
        /// contents are removed before the cabinet is copied back in.
        /// </summary>
        public string WorkFolder = "";
        public string[] PerformerFiles = null;
        /// <summary>
        /// Null until CreateSetup takes the tree from the distribution run. CollectFiles,
        /// CollectMsFiles and writeComReg all start from it.
        /// </summary>
        public DistFolder Root = null;
        public string DesktopTitle = "";
        public string ProgramGroup = "";
        public string ProgramItem = "";
        public string PicFile = "";
        public string SetupMsg = "";
        public string DefaultDir = "";
        public string Title = "";
        /// <summary>
        /// Kept without braces. Braces are added only when the value is written to autorun.inf.
        /// </summary>
        public string GUID = "";

        /// <summary>
        /// The constructor reads each value through this object, and the wizard steps write values
        /// back with SetRegValue.
        /// </summary>
        EPAppReg reg = new EPAppReg("SetupWizard");
        #endregion
        #region Constructors
        public SetupWizard()
        {
            // n is read even when no value is stored. HasValue decides whether it is used, so a
            // missing value keeps Package.
            int n = reg.GetRegValueInt(ITEM_TYPE);
            if (reg.HasValue(ITEM_TYPE) && n >= 0 && n <= 2)
                this.SetupType = (enumSetupType)n;
            this.WorkFolder = reg.GetRegValueString(ITEM_Folder);

            this.DesktopTitle = reg.GetRegValueString(ITEM_DesktopTitle);
            this.ProgramGroup = reg.GetRegValueString(ITEM_ProgramGroup);
            this.ProgramItem = reg.GetRegValueString(ITEM_ProgramItem);
            this.PicFile = reg.GetRegValueString(ITEM_PicFile);
            this.SetupMsg = reg.GetRegValueString(ITEM_SetupMsg);
            if (reg.HasValue(ITEM_DefaultDir))
            {
                this.DefaultDir = reg.GetRegValueString(ITEM_DefaultDir);
            }
            else
            {
                // This fallback applies only when the value is absent. A stored empty string is
                // kept as an empty string.
                this.DefaultDir = @"c:\App";
            }
            if (reg.HasValue(ITEM_Title))
            {
                this.Title = reg.GetRegValueString(ITEM_Title);
            }
            else
            {
                // As with DefaultDir, the fixed title is used only when no value is stored at all.
                this.Title = "Application Setup";
            }
            this.GUID = reg.GetRegValueString(ITEM_GUID);
            // An empty GUID is replaced by a fresh one and saved at once. Later runs then reuse
            // the same identifier instead of generating a new one each time.
            if (this.GUID.Length == 0)
            {
                this.GUID = System.Guid.NewGuid().ToString();
                this.reg.SetRegValue(ITEM_GUID, this.GUID);
            }
        }
        #endregion
        #region DLL
        // requires use of System.Runtime.InteropServices
        [DllImport("kernel32")]
        static extern bool WritePrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpString,
            string lpFileName
        );

        #endregion
        #region methods
        /// <exception cref="System.Exception">when error</exception>

        protected bool	CollectFiles(
					DistFolder folder,
					string targetFolder,
					bool bAbsolute,
					ref string msg)
            {
			// Recursively copies a DistFolder subtree into targetFolder. A Microsoft-category
			// folder is handled only when bAbsolute is true or the setup type is AutoPlay; other
			// categories are always handled. As a result, the parameterless CollectFiles skips the
			// Microsoft folder in Package mode, and CollectMsFiles reaches it later with bAbsolute
			// true. The method returns false with msg set on the first failure, which also stops
			// the recursion.
			if(bAbsolute || folder.Category != enumFolderCategory.Microsoft || SetupType == enumSetupType.AutoPlay)
			{
				// A Microsoft folder with no file marked Include is skipped completely, so no
				// empty target directory is created. The loop stops at the first included file
				// because only zero versus nonzero matters.
				if(folder.Category == enumFolderCategory.Microsoft)
				{
					int cnt = 0;
					for(int i = 0; i < folder.files.Length; i++)
					{
						if(folder.files[i].Include)
						{
							cnt++;
							break;
						}
					}
					if(cnt == 0)
						return true;
				}
                if (folder.files != null)
                {
                    // The target directory is created only when the folder has a files array, even
                    // if that array is empty.
                    if (!Directory.Exists(targetFolder))
                    {
                        try
                        {
                            Directory.CreateDirectory(targetFolder);
                        }
                        catch (Exception ex)
                        {
                            msg = "Error creating folder " + targetFolder + ".\r\n" + ex.Message;
                            return false;
                        }
                    }
                    for (int i = 0; i < folder.files.Length; i++)
                    {
                        // Only entries flagged both Optional and Include are copied. Entries built
                        // by FillApplicationFiles have Optional set to false and are passed over
                        // here. Customer and Microsoft entries have Optional set to true. A file
                        // with Optional true and Include false is neither copied nor checked for
                        // existence.
                        if (folder.files[i].Optional)
                        {
                            if (folder.files[i].Include)
                            {
                                // A missing source file for an included entry counts as an error
                                // rather than being skipped.
                                if (File.Exists(folder.files[i].Filename))
                                {
                                    // Only the file name is kept, so the target layout follows the
                                    // DistFolder tree rather than the source location. An existing
                                    // target file is overwritten.
                                    string sto = Path.Combine(targetFolder, Path.GetFileName(folder.files[i].Filename));
                                    try
                                    {
                                        File.Copy(folder.files[i].Filename, sto, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        msg = "Error copying file " + folder.files[i].Filename + " to " + sto + ".\r\n" + ex.Message;
                                        return false;
                                    }
                                }
                                else
                                {
                                    msg = "File not found: " + folder.files[i].Filename;
                                    return false;
                                }
                            }
                        }
                    }
                }
                if (folder.subFolders != null)
                {
                    for (int i = 0; i < folder.subFolders.Length; i++)
                    {
                        // Each subfolder maps to a directory named after its Name under the
                        // current target, and bAbsolute is passed down unchanged.
                        if (!CollectFiles(folder.subFolders[i],
                            Path.Combine(targetFolder, folder.subFolders[i].Name), bAbsolute, ref msg))
                        {
                            return false;
                        }
                    }
                }
			}
			return true;
        }
        /// <summary>
        /// collect files from DistFolder Root
        /// return "" if no error
        /// </summary>
		public string CollectFiles()
		{
			// The bool result is dropped. msg stays empty on success, so callers test the length
			// of the returned string.
			string msg = "";
			CollectFiles(Root, WorkFolder, false, ref msg);
			return msg;
		}
        /// <summary>
        /// collect files from DistFolder for Microsoft files
        /// return "" if no error
        /// </summary>
		public string CollectMsFiles()
		{
			string msg = "";
			// Only the first Microsoft-category subfolder directly under Root is copied. It goes
			// into WorkFolder joined with its Name, which AddFolder sets to MicrosoftFiles.
			if(Root.subFolders != null)
			{
				for(int i = 0; i < Root.subFolders.Length; i++)
				{
					if(Root.subFolders[i].Category == enumFolderCategory.Microsoft)
					{
						CollectFiles(Root.subFolders[i],
						             Path.Combine(WorkFolder, Root.subFolders[i].Name),
						             true,
						             ref msg);
						break;
					}
				}
			}
			return msg;
		}
        /// <summary>
        /// Numbers every file flagged ComReg in the subtree, depth-first, handling the current
        /// folder's files before its subfolders. n is passed by reference so the numbering
        /// continues across the recursion. Example: two ComReg files in Root and one in a subfolder
        /// produce File0/GUID0, File1/GUID1 and File2/GUID2 in the COM section.
        /// </summary>
        protected void writeComReg(DistFolder folder, ref int n)
        {
            if (folder.files != null)
            {
                // Each flagged file gets a File key holding its bare file name and a GUID key
                // holding the DistFile's GUID as stored. That GUID includes braces when
                // ParseFileAttrs set it.
                string autorunf = Path.Combine(WorkFolder, "autorun.inf");
                for (int i = 0; i < folder.files.Length; i++)
                {
                    if (folder.files[i].ComReg)
                    {
                        WritePrivateProfileString("COM", "File" + n.ToString(),
                            Path.GetFileName(folder.files[i].Filename), autorunf);
                        WritePrivateProfileString("COM", ITEM_GUID + n.ToString(),
                            folder.files[i].GUID, autorunf);
                        n++;
                    }
                }
            }
            if (folder.subFolders != null)
            {
                for (int i = 0; i < folder.subFolders.Length; i++)
                {
                    writeComReg(folder.subFolders[i], ref n);
                }
            }
        }
        /// <summary>
        /// Numbering starts at zero from Root, so Root must already be set.
        /// </summary>
        protected void writeComReg()
        {
            int n = 0;
            writeComReg(Root, ref n);
        }
        /// <summary>
        /// Dialog one picks the setup type, dialog two follows, then a distribution run and dialog
        /// three. Cancel at any stage ends the method without output, while any other non-OK result
        /// steps back one stage. Only after dialog three returns OK does the method go on to build
        /// AutoPlay or Package output. ThirdParty finishes inside the loop.
        /// </summary>
        public void CreateSetup(Form caller)
        {
            DialogResult ret;
            bool showWizard1 = true;
            while (true)
            {
                // Skipped when returning from the distribution stage, so the user lands on dialog
                // two again instead of restarting.
                if (showWizard1)
                {
                    dlgSetupWizard1 dlg1 = new dlgSetupWizard1();
                    dlg1.LoadData(this);
                    ret = clsAppGlobals.ShowModule(dlg1, caller);
                    if (ret != DialogResult.OK)
                        return;
                    // The type is saved as soon as dialog one is confirmed, before any later step
                    // can be cancelled.
                    this.reg.SetRegValue(ITEM_TYPE, (int)this.SetupType);
                }

                dlgSetupWizard2 dlg2 = new dlgSetupWizard2();
                dlg2.LoadData(this);
                ret = clsAppGlobals.ShowModule(dlg2, caller);
                // Cancel quits. Any other non-OK result goes back to dialog one.
                if (ret == DialogResult.Cancel)
                    return;
                if (ret != DialogResult.OK)
                {
                    showWizard1 = true;
                    continue;
                }
                this.reg.SetRegValue(ITEM_Folder, WorkFolder);
                bool backToWizard2 = false;
                // Each pass reruns the distribution from scratch. So when dialog three returns
                // something other than OK or Cancel, Root is rebuilt rather than reused.
                do
                {
                    clsDistribution dimDist = new clsDistribution();
                    dimDist.bForPackage = true;
                    dimDist.DistributeFolder = this.WorkFolder;
                    dimDist.NeedAppFiles = true;
                    dimDist.NeedExtraFiles = false;
                    dimDist.NeedLorvazaFiles = false;
                    dimDist.RunFromCD = true;
                    dimDist.PackageType = this.SetupType;
                    ret = dimDist.Start(caller);
                    // Cancel ends the wizard. Any other non-OK result leaves this loop with
                    // backToWizard2 set.
                    if (ret == DialogResult.Cancel)
                        return;
                    if (ret != DialogResult.OK)
                    {
                        backToWizard2 = true;
                        break;
                    }
                    // ThirdParty ends here with only the final dialog. It never sets Root, adds no
                    // Microsoft folder and writes no autorun.inf.
                    if (this.SetupType == enumSetupType.ThirdParty)
                    {
                        dlgSetupWizard3D dlg3z = new dlgSetupWizard3D();
                        dlg3z.LoadData(this);
                        dlg3z.ShowDialog(caller);
                        return;
                    }

                    // Root is replaced by the fresh tree first, and then addMSFiles appends the
                    // Microsoft folder, so dialog three sees both. Replacing Root first also keeps
                    // repeated passes from stacking up Microsoft folders.
                    this.Root = dimDist.Root;
                    addMSFiles();

                    dlgSetupWizard3 dlg3 = new dlgSetupWizard3();
                    // A failure while loading dialog three is reported and ends the wizard.
                    try
                    {
                        dlg3.LoadData(this);
                    }
                    catch (Exception ex)
                    {
                        clsAppGlobals.NotifyException(this, ex);
                        return;
                    }
                    ret = clsAppGlobals.ShowModule(dlg3, caller);
                    if (ret == DialogResult.Cancel)
                        return;
                }
                while (ret != DialogResult.OK);
                // An OK from dialog three leaves the outer loop. A step back from the distribution
                // stage loops again with dialog one skipped.
                if (!backToWizard2)
                    break;
                showWizard1 = false;
            }
            // AutoPlay output writes the COM entries and shows the final dialog set for CD. It
            // then writes the OPEN and App keys to autorun.inf, where App is the base name of
            // frmMain.sPrjFile with .exe, and finally shows the folder size. Nothing is packed
            // into a cabinet on this path.
            if (this.SetupType == enumSetupType.AutoPlay)
            {
                this.writeComReg();
                dlgSetupWizard3D dlg3D = new dlgSetupWizard3D();
                dlg3D.LoadData(this);
                dlg3D.SetForCD();
                clsAppGlobals.ShowModule(dlg3D, caller);
                // autorun.inf
                WritePrivateProfileString("autorun", "OPEN", "AUTORUN.EXE", Path.Combine(this.WorkFolder, "AUTORUN.INF"));
                WritePrivateProfileString("autorun", "App", Path.GetFileNameWithoutExtension(frmMain.sPrjFile) + ".exe", Path.Combine(this.WorkFolder, "AUTORUN.INF"));

                dlgFolderSize dlgSize = new dlgFolderSize();
                dlgSize.LoadData(this.WorkFolder);
                clsAppGlobals.ShowModule(dlgSize, caller);
            }
            else if (this.SetupType == enumSetupType.Package)
            {
                // Package output packs the work folder into a cabinet inside a temp folder, then
                // empties the work folder. It puts back only the cabinet, Install.exe and
                // cabarc.exe copied from the application's own directory, and autorun.inf. Errors
                // are collected in sErr instead of being thrown.
                string sErr = "";
                string tmpFolder = null;
                try
                {
                    tmpFolder = UtilFiles.CreateTempFolder();
                    string tmpCabFile = Path.Combine(tmpFolder, Path.GetFileNameWithoutExtension(frmMain.sPrjFile) + ".cab");
                    // A nonzero result leaves sErr as MakeCabFile set it and skips every step that
                    // follows.
                    if (clsDistribution.MakeCabFile(this.WorkFolder, tmpCabFile, out sErr) == 0)
                    {
                        try
                        {
                            string strDistPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                            // Clearing has to come after the cabinet is built, because the cabinet
                            // is read from this same folder. Building the cabinet in the temp
                            // folder keeps it from being deleted here.
                            UtilFiles.RemoveFolderContents(this.WorkFolder);
                            File.Copy(tmpCabFile, Path.Combine(this.WorkFolder, Path.GetFileNameWithoutExtension(frmMain.sPrjFile) + ".cab"));

                            //install.exe
                            string sLorvazaExePath = Path.Combine(strDistPath, "Install.exe");
                            string sExePath = Path.Combine(this.WorkFolder, "Install.exe");
                            // A missing source file is recorded in sErr and the remaining steps
                            // are skipped. The work folder is left holding only what was copied so
                            // far.
                            if (!File.Exists(sLorvazaExePath))
                                sErr = "File not found: " + sLorvazaExePath;
                            else
                            {
                                File.Copy(sLorvazaExePath, sExePath);
                                //cabarc.exe
                                sLorvazaExePath = Path.Combine(strDistPath, "cabarc.exe");
                                sExePath = Path.Combine(this.WorkFolder, "cabarc.exe");
                                if (!File.Exists(sLorvazaExePath))
                                    sErr = "File not found: " + sLorvazaExePath;
                                else
                                {
                                    File.Copy(sLorvazaExePath, sExePath);
                                    // autorun.inf
                                    sExePath = Path.Combine(this.WorkFolder, "autorun.inf");
                                    WritePrivateProfileString("autorun", "OPEN", "Install.exe", sExePath);
                                    WritePrivateProfileString("autorun", "App", Path.GetFileNameWithoutExtension(frmMain.sPrjFile) + ".exe", sExePath);
                                    // The stored GUID has no braces, so they are added here.
                                    WritePrivateProfileString("autorun", ITEM_GUID, "{" + this.GUID + "}", sExePath);
                                    // The COM entries are built from Root, which still describes
                                    // the files that are now inside the cabinet.
                                    this.writeComReg();

                                    // Microsoft files are copied after the cabinet was built, so
                                    // they end up beside it in their own folder rather than inside
                                    // it. The returned message, empty on success, replaces sErr.
                                    sErr = this.CollectMsFiles();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            sErr = ex.Message;
                        }
                    }
                }
                catch (Exception ex)
                {
                    sErr = ex.Message;
                }
                // The temp folder is removed whatever happened before. A failure to delete it is
                // ignored, so it cannot replace the message in sErr.
                if (tmpFolder != null)
                {
                    try
                    {
                        Directory.Delete(tmpFolder, true);
                    }
                    catch
                    {
                    }
                }
                // Any error skips the customize steps and the final dialog.
                if (sErr.Length > 0)
                {
                    clsAppGlobals.NotifyException(this, new Exception(sErr));
                }
                else
                {
                    if (this.CustomizeSetup(caller))
                    {
                        dlgSetupWizard3D dlg3D = new dlgSetupWizard3D();
                        dlg3D.LoadData(this);
                        dlg3D.SetForPackage();
                        clsAppGlobals.ShowModule(dlg3D, caller);
                    }
                }
            }
        }
        /// <summary>
        /// Loops over dialogs four and five. Each pass through dialog four saves the three shortcut
        /// names and writes them to autorun.inf. The method returns true only when dialog five ends
        /// with OK. A non-OK result from dialog four, or Cancel from dialog five, returns false.
        /// Any other result from dialog five goes back to dialog four.
        /// </summary>
        public bool CustomizeSetup(Form caller)
        {
            DialogResult ret;
            do
            {
                dlgSetupWizard4 dlg4 = new dlgSetupWizard4();
                dlg4.LoadData(this);
                ret = clsAppGlobals.ShowModule(dlg4, caller);
                if (ret != DialogResult.OK)
                    return false;
                this.reg.SetRegValue(ITEM_DesktopTitle, this.DesktopTitle);
                this.reg.SetRegValue(ITEM_ProgramGroup, this.ProgramGroup);
                this.reg.SetRegValue(ITEM_ProgramItem, this.ProgramItem);
                string autorunf = Path.Combine(this.WorkFolder, "autorun.inf");
                // The desktop title goes under the key Desktop, while the two program entries
                // reuse the registry value names as keys.
                WritePrivateProfileString("autorun", "Desktop", this.DesktopTitle, autorunf);
                WritePrivateProfileString("autorun", ITEM_ProgramGroup, this.ProgramGroup, autorunf);
                WritePrivateProfileString("autorun", ITEM_ProgramItem, this.ProgramItem, autorunf);
                dlgSetupWizard5 dlg5 = new dlgSetupWizard5();
                dlg5.LoadData(this);
                ret = clsAppGlobals.ShowModule(dlg5, caller);
                if (ret == DialogResult.Cancel)
                    return false;
            }
            while (ret != DialogResult.OK);
            return true;
        }
        /// <summary>
        /// Saves the fields that the constructor restores with defaults, so they come back on the
        /// next run. Their edits are kept only after this method has been called.
        /// </summary>
        public void SaveInterface()
        {
            this.reg.SetRegValue(ITEM_PicFile, this.PicFile);
            this.reg.SetRegValue(ITEM_SetupMsg, this.SetupMsg);
            this.reg.SetRegValue(ITEM_DefaultDir, this.DefaultDir);
            this.reg.SetRegValue(ITEM_Title, this.Title);
        }
        /// <summary>
        /// Appends a Microsoft-category folder, which AddFolder names MicrosoftFiles, under Root.
        /// It holds four entries that point into the application's own directory. All four are
        /// Optional but not Include, so CollectFiles skips the whole folder until a dialog switches
        /// Include on for at least one of them.
        /// </summary>
        protected void addMSFiles()
        {
            DistFolder f = Root.AddFolder(enumFolderCategory.Microsoft);
            string dir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            DistFile[] dfs = new DistFile[] { new DistFile(), new DistFile(), new DistFile(), new DistFile() };
            dfs[0].Filename = Path.Combine(dir, "dotnetfx.exe");
            dfs[0].Include = false;
            dfs[0].Optional = true;
            dfs[0].Folder = f;
            dfs[1].Filename = Path.Combine(dir, "NDP1.1sp1-KB867460-X86.exe");
            dfs[1].Include = false;
            dfs[1].Optional = true;
            dfs[1].Folder = f;
            dfs[2].Filename = Path.Combine(dir, "WindowsServer2003-KB867460-x86-ENU.EXE");
            dfs[2].Include = false;
            dfs[2].Optional = true;
            dfs[2].Folder = f;
            dfs[3].Filename = Path.Combine(dir, "mdac_typ.exe");
            dfs[3].Include = false;
            dfs[3].Optional = true;
            dfs[3].Folder = f;
            // Replaces the files array of the new folder, which has no files yet because it was
            // just created.
            f.files = dfs;
        }
        #endregion
    }
    /// <summary>
    /// One entry in the distribution tree. It holds a source path plus flags that decide copying
    /// (Optional, Include) and COM registration (ComReg, GUID).
    /// </summary>
    public class DistFile
    {
        public DistFolder Folder = null;
        public string Filename = "";
        public bool
            Optional = false,
            Include = true;

        public bool ComReg = false;

        public string GUID = "";

        public DistFile()
        { }

        /// <summary>
        /// The text form is the bare file name, without its directory.
        /// </summary>
        public override string ToString()
        {
            return Path.GetFileName(this.Filename);
        }

        /// <summary>
        /// A leading R marks COM registration, and a GUID in braces may follow directly after it.
        /// Example: "R{abc}x" sets ComReg, drops the R to get "{abc}x", finds the closing brace at
        /// index 4 and keeps "{abc}". "R" or "R{" only sets ComReg. "R{}" and a missing closing
        /// brace leave GUID unchanged. Null or empty input changes nothing.
        /// </summary>
        public void ParseFileAttrs(string s)
        {
            if (s != null && s.Length > 0 && s[0] == 'R')
            {
                ComReg = true;
                if (s.Length > 2)
                {
                    s = s.Substring(1);
                    if (s[0] == '{')
                    {
                        int m = s.IndexOf('}');
                        if (m > 1)
                        {
                            s = s.Substring(0, m + 1);
                            GUID = s;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// A node of the tree with a Parent link upward. After a delete removes the last entry,
    /// subFolders and files become null rather than empty.
    /// </summary>
    public class DistFolder
    {
        public enumFolderCategory Category = enumFolderCategory.Application;
        public DistFolder Parent = null;
        public DistFolder[] subFolders = null;
        public DistFile[] files = null;
        /// <summary>
        /// Folders created by AddFolder with the Application category keep this default name.
        /// FillApplicationFiles renames subfolders after their directories.
        /// </summary>
        public string Name = "Application";
        /// <summary>
        /// The disk path scanned by FillApplicationFiles. It stays empty for folders that are not
        /// filled from disk.
        /// </summary>
        public string Folder = "";

        public DistFolder(DistFolder ParentFolder, enumFolderCategory category)
        {
            this.Parent = ParentFolder;
            this.Category = category;
        }

        /// <summary>
        /// Appends a file marked Optional and Include, so CollectFiles will copy it. The array is
        /// copied into one that is one element longer on every call. Duplicates are not checked.
        /// </summary>
        public DistFile AddCustomerFile(string filename)
        {
            DistFile f = new DistFile();
            f.ComReg = false;
            f.Filename = filename;
            f.Folder = this;
            f.Include = true;
            f.Optional = true;
            int n;
            if (this.files == null)
            {
                n = 0;
                this.files = new DistFile[1];
            }
            else
            {
                n = this.files.Length;
                DistFile[] fs = new DistFile[n + 1];
                for (int i = 0; i < n; i++)
                {
                    fs[i] = this.files[i];
                }
                this.files = fs;
            }
            this.files[n] = f;
            return f;
        }

        /// <summary>
        /// Removes the first entry whose Filename equals sName exactly, compared as a full path,
        /// and keeps the order of the rest. Removing the only entry sets files to null. With no
        /// match, nothing changes.
        /// </summary>
        public void DelFile(string sName)
        {
            if (this.files != null)
            {
                for (int i = 0; i < this.files.Length; i++)
                {
                    if (this.files[i].Filename == sName)
                    {
                        if (this.files.Length == 1)
                        {
                            this.files = null;
                            return;
                        }
                        else
                        {
                            DistFile[] fs = new DistFile[this.files.Length - 1];
                            for (int k = 0; k < this.files.Length; k++)
                            {
                                if (k < i)
                                    fs[k] = this.files[k];
                                else if (k > i)
                                    fs[k - 1] = this.files[k];
                            }
                            this.files = fs;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Works like DelFile but matches subfolders by Name. Removing the only subfolder sets
        /// subFolders to null.
        /// </summary>
        public void DelFolder(string sName)
        {
            if (this.subFolders != null)
            {
                for (int i = 0; i < this.subFolders.Length; i++)
                {
                    if (this.subFolders[i].Name == sName)
                    {
                        if (this.subFolders.Length == 1)
                        {
                            this.subFolders = null;
                            return;
                        }
                        else
                        {
                            DistFolder[] fs = new DistFolder[this.subFolders.Length - 1];
                            for (int k = 0; k < this.subFolders.Length; k++)
                            {
                                if (k < i)
                                    fs[k] = this.subFolders[k];
                                else if (k > i)
                                    fs[k - 1] = this.subFolders[k];
                            }
                            this.subFolders = fs;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Appends a new child that points back to this folder. Microsoft and Customer folders get
        /// fixed names, while other categories keep the default Application.
        /// </summary>
        public DistFolder AddFolder(enumFolderCategory category)
        {
            DistFolder f = new DistFolder(this, category);
            if (category == enumFolderCategory.Microsoft)
                f.Name = "MicrosoftFiles";
            else if (category == enumFolderCategory.Customer)
                f.Name = "CustomerFiles";
            int n;
            if (this.subFolders == null)
            {
                n = 0;
                this.subFolders = new DistFolder[1];
            }
            else
            {
                n = this.subFolders.Length;
                DistFolder[] fs = new DistFolder[n + 1];
                for (int i = 0; i < n; i++)
                {
                    fs[i] = this.subFolders[i];
                }
                this.subFolders = fs;
            }
            this.subFolders[n] = f;
            return f;
        }

        /// <summary>
        /// Rebuilds this folder recursively from the directory in Folder, so Folder must be set
        /// first. Any existing entries and subfolders, including customer or Microsoft ones, are
        /// dropped. Every file is marked Include but not Optional, and each subfolder inherits
        /// Category. An empty directory gets zero-length arrays rather than null.
        /// </summary>
        public void FillApplicationFiles()
        {
            string[] fs = Directory.GetFiles(this.Folder);
            this.files = null;
            this.subFolders = null;
            if (fs != null)
            {
                this.files = new DistFile[fs.Length];
                for (int i = 0; i < fs.Length; i++)
                {
                    this.files[i] = new DistFile();
                    this.files[i].Folder = this;
                    this.files[i].Filename = fs[i];
                    this.files[i].Include = true;
                    this.files[i].Optional = false;
                    this.files[i].ComReg = false;
                }
            }
            fs = Directory.GetDirectories(this.Folder);
            if (fs != null)
            {
                this.subFolders = new DistFolder[fs.Length];
                for (int i = 0; i < fs.Length; i++)
                {
                    this.subFolders[i] = new DistFolder(this, this.Category);
                    this.subFolders[i].Folder = fs[i];
                    this.subFolders[i].Name = Path.GetFileName(fs[i]);
                    this.subFolders[i].FillApplicationFiles();
                }
            }
        }

        /// <summary>
        /// Appends the given files and keeps duplicates. When this folder has no files, the passed
        /// array itself becomes files, so later changes to that array also show up here. A null or
        /// empty argument is ignored.
        /// </summary>
        public void AddFiles(DistFile[] fs)
        {
            if (fs != null)
            {
                if (fs.Length > 0)
                {
                    if (this.files == null)
                    {
                        this.files = fs;
                        return;
                    }
                    if (this.files.Length == 0)
                    {
                        this.files = fs;
                        return;
                    }
                    DistFile[] dfs = new DistFile[this.files.Length + fs.Length];
                    for (int i = 0; i < this.files.Length; i++)
                    {
                        dfs[i] = this.files[i];
                    }
                    for (int i = 0; i < fs.Length; i++)
                    {
                        dfs[i + this.files.Length] = fs[i];
                    }
                    this.files = dfs;
                }
            }
        }
    }
    /// <summary>
    /// Pairs a display title with a file kept as a string, which stays null until it is set.
    /// </summary>
    public class Shortcut
    {
        public Shortcut()
        {
        }
        public string Title = "";
        public string DistFile = null;
    }

    /// <summary>
    /// An array-backed list of TraceLog records. It holds at most one record per ActionID as long
    /// as records are inserted only through Add. Serialization is written by hand as a count
    /// followed by numbered entries.
    /// </summary>
    [Serializable]
    public class TraceList : ISerializable
    {
        /// <summary>
        /// Null stands for an empty list. Count and the indexer both treat it that way.
        /// </summary>
        protected TraceLog[] records = null;
        #region constructors and properties
        public TraceList()
        {
        }
        public int Count
        {
            get
            {
                if (this.records == null)
                    return 0;
                return this.records.Length;
            }
        }
        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        public TraceLog this[int index]
        {
            get
            {
                if (index >= 0 && index < this.Count)
                    return this.records[index];
                return null;
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Removes the record whose ActionID matches id and keeps the order of the rest. The array
        /// goes back to null when the last record is removed. An unknown id is ignored.
        /// </summary>
        public void Delete(int id)
        {
            int n = this.Count;
            for (int i = 0; i < n; i++)
            {
                if (this.records[i].ActionID == id)
                {
                    if (n == 1)
                    {
                        this.records = null;
                    }
                    else
                    {
                        TraceLog[] ss = new TraceLog[n - 1];
                        for (int k = 0; k < n; k++)
                        {
                            if (k < i)
                                ss[k] = this.records[k];
                            else if (k > i)
                                ss[k - 1] = this.records[k];
                        }
                        this.records = ss;
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// add only when there no existing record for the given action
        /// </summary>
        /// <param name="v">the log entry adding</param>
        /// <returns>true: new record added; false: existing record replaced</returns>
        public bool Add(TraceLog v)
        {
            // On a matching ActionID the record is swapped in place, the partly filled larger
            // array is discarded and the size stays the same. Example: with records for ids 3 and
            // 5, adding id 5 replaces the second record and returns false, while adding id 7 grows
            // the list to three and returns true. A null argument returns false.
            if (v != null)
            {
                int n;
                if (this.records == null)
                {
                    n = 0;
                    this.records = new TraceLog[1];
                }
                else
                {
                    n = this.records.Length;
                    TraceLog[] ss = new TraceLog[n + 1];
                    for (int i = 0; i < n; i++)
                    {
                        if (this.records[i].ActionID == v.ActionID)
                        {
                            this.records[i] = v;
                            return false;
                        }
                        ss[i] = this.records[i];
                    }
                    this.records = ss;
                }
                this.records[n] = v;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes "n" and then v0 to v(n-1). The protected constructor reads the same names, so the
        /// two must be changed together.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            int n = this.Count;
            info.AddValue("n", n);
            for (int i = 0; i < n; i++)
            {
                info.AddValue("v" + i.ToString(), this.records[i], typeof(TraceLog));
            }
        }
        protected TraceList(SerializationInfo info, StreamingContext context)
        {
            int n = info.GetInt32("n");
            // A count of zero leaves records null, matching how Count treats an empty list.
            if (n > 0)
            {
                this.records = new TraceLog[n];
                for (int i = 0; i < n; i++)
                {
                    this.records[i] = (TraceLog)info.GetValue("v" + i.ToString(), typeof(TraceLog));
                }
            }
        }
        /// <summary>
        /// store this to memory
        /// </summary>
        /// <returns></returns>
        public byte[] CopyToMem()
        {
            // MemoryStream.ToArray still returns the buffer after Close, so closing before reading
            // the bytes is allowed.
            System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            formatter.Serialize(stream, this);
            stream.Close();
            return stream.ToArray();
        }
        /// <summary>
        /// read TraceList from memory
        /// </summary>
        /// <param name="bs">serialized TraceLog list</param>
        /// <returns></returns>
        public static TraceList GetFromMem(byte[] bs)
        {
            TraceList d = null;
            // A null input gives null. Bytes that do not hold a serialized TraceList make
            // Deserialize or the cast throw.
            if (bs != null)
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream(bs);
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                d = (TraceList)formatter.Deserialize(stream);
                stream.Close();
            }
            return d;
        }

        /// <summary>
        /// Only the first record with that ActionID is written, with the indent passed on. Nothing
        /// is written when no record matches.
        /// </summary>
        public void WriteLog(int nActID,string sIndent)
        {
            int n = Count;
            for (int i = 0; i < n; i++)
            {
                TraceLog item = this[i];
                if (item != null && item.ActionID==nActID)
                {
                    item.WriteLog(sIndent);
                    return;
                }
            }
        }
        #endregion
    }
}
