/*
 * Holds the install choices for one application file tied to a tree node, and checks them before
 * setup. The constructor derives the captions from the file name, and ParameterOK tests the
 * enabled options in a fixed order.
 */
using System.Windows.Forms;

namespace EP
{
    class clsAppSetup
    {
        public string sSourceFolder = "";
        public string sAppFile = "";
        public bool bSetup = false;
        public bool bCopy = false;
        public bool bDesktop = false;
        public bool bPrgGroup = true;
        public string sFolder = "";
        public string sDesktopCap = "";
        public string sPrgGroup = "Lorvaza Applications";
        public string sPrgItem = "";
        public bool bRunOnly = true;
        public bool bAutoStart = false;
        public TreeNode ndCur = null;
        public clsAppSetup(string folder, string app, TreeNode nd)
        {
            sSourceFolder = folder;
            sAppFile = app;
            sPrgItem = System.IO.Path.GetFileNameWithoutExtension(app);
            sDesktopCap = sPrgItem;
            ndCur = nd;
        }
        public override string ToString()
        {
            return sAppFile;
        }
        /// <summary>
        /// Returns 0 if setup is off or all checks pass, otherwise the first failure: 1 for the
        /// copy folder, 2 for the desktop caption, 3 for the program group or item.
        /// </summary>
        public int ParameterOK(string sFolderPrompt, string sTitle, out string sErr)
        {
            sErr = "";
            if (!bSetup)
            {
                return 0;
            }
            if (bCopy)
            {
                if (sFolder.Length <= 0)
                {
                    return 1;
                }
                if (!WindowsUtility.WinUtil.CheckMakeFolder(sFolder, sFolderPrompt, sTitle, true, out sErr))
                {
                    return 1;
                }
            }

            if (bDesktop && sDesktopCap.Length <= 0)
            {
                return 2;
            }
            if (bPrgGroup)
            {
                if (sPrgGroup.Length <= 0 || sPrgItem.Length <= 0)
                {
                    return 3;
                }
            }

            return 0;
        }

    }
}
