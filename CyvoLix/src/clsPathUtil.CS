using System;
using System.Runtime.InteropServices; 
using System.Text; 
using System.Windows.Forms;
using System.IO ;

namespace CyvoLix {

	public class clsPathUtil {

		[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint="GetWindowsDirectory")] 
		public static extern int GetWindowsDirectory( StringBuilder lpBuffer, int nSize); 

		public clsPathUtil() { }

		public static string MakePath(string path) {
			if ( path == null ) {
				return "";
			}
			if ( path.Length == 0 ) {
				return "";
			}
			if ( path[path.Length-1] == '\\') {
				return path;
			}
			return path+"\\";
		}

		public static bool CheckMakeWriteableFolder(string sFolder, out string sErr ) {
			bool bFlag = false;
			bFlag = CheckMakeFolder(sFolder, "","", false, out sErr);
			if ( bFlag ) { 
				// Folder appears to exist, now try to write to it.
				int I = 0;
				string sFile = sFolder + @"\" + I.ToString();
				while ( File.Exists(sFile) ) {
					I += 1;
					sFile = sFolder + @"\" + I.ToString();
				}

				try {
					System.IO.FileStream fs = File.OpenWrite(sFile);
					bFlag = fs.CanWrite;
					if ( !bFlag ) {
						sErr = "Cannot write file";
					}
					fs.Close();
					try { File.Delete( sFile ); } catch { ; }
				} catch (Exception ex) {
					bFlag = false;
					sErr = ex.Message;
				}
			}
			return bFlag;
		}

		public static bool CheckMakeFolder(string sFolder, string sPrompt, string sTitle, bool bAsk, out string sErr) {
			bool bFlag = Directory.Exists(sFolder);
			sErr = "";
			if ( !bFlag ) {
				sErr = ("Unknown error.");
				bool bDoIt = true;
				if ( bAsk ) {
					bDoIt = DialogResult.Yes == MessageBox.Show(null, sPrompt, 
						sTitle,  MessageBoxButtons.YesNo , MessageBoxIcon.Question)	;
				}
				if ( bDoIt ) {
					try {
						Directory.CreateDirectory(sFolder);
						bFlag = Directory.Exists(sFolder);
						if ( bFlag ) {
							sErr = ("");
						} else {
							sErr = sErr + "\r\n";
							sErr = sErr + sFolder;
						}
					} catch (Exception e) {
						sErr = (sFolder);
						sErr = sErr + "\r\n";
						sErr = sErr + e.Message;
					}
				} else {
					sErr = ("Folder does not exist");
				}
			}
			return bFlag;
		}
	}
}
