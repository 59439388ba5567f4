using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CyvoLix;

namespace EP
{
	/// <summary>
	/// The files of a distribution of the project: the project file and, for every performer on
	/// its pages, its assembly and the files it names (DistributionFiles: "file|R{GUID}" for a COM
	/// file to register), listed in Root by their paths; the wizard copies the chosen ones into
	/// DistributeFolder.
	/// </summary>
	public class clsDistribution
	{
		public bool bForPackage = false;
		public string DistributeFolder = "";
		public bool NeedAppFiles = true;
		public bool NeedExtraFiles = false;
		public bool NeedLorvazaFiles = false;
		public bool RunFromCD = false;
		public enumSetupType PackageType = enumSetupType.Package;
		public DistFolder Root = null;

		/// <summary>
		/// Lists the files; Retry when the project cannot be read, so another folder may be chosen.
		/// </summary>
		public DialogResult Start(Form caller)
		{
			Root = new DistFolder(null, enumFolderCategory.Application);
			Root.Folder = DistributeFolder;
			try
			{
				List<string> files = new List<string>();
				files.Add(frmMain.sPrjFile);
				string dir = Path.GetDirectoryName(Application.ExecutablePath);
				foreach (object[] r in frmMain.objMainForm.objPrj.GetPages())
				{
					EPForm page = frmMain.objMainForm.GetPage(Convert.ToInt32(r[0]));
					List<IPerformer> ps = new List<IPerformer>();
					clsPropPerformerDesc.AddPerformers(page, ps);
					if (page.Children != null)
						ps.AddRange(page.Children);
					foreach (IPerformer p in ps)
					{
						if (p.GetType().Assembly != typeof(EPForm).Assembly)
							files.Add(p.GetType().Assembly.Location);
						foreach (string s in p.DistributionFiles().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
							files.Add(Path.Combine(dir, s));
					}
				}
				List<string> names = new List<string>();
				foreach (string s in files)
				{
					string[] a = s.Split('|');
					if (names.Contains(a[0]))
						continue;
					names.Add(a[0]);
					DistFile f = Root.AddCustomerFile(a[0]);
					if (a.Length > 1)
						f.ParseFileAttrs(a[1]);
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
				return DialogResult.Retry;
			}
			return DialogResult.OK;
		}
		/// <summary>
		/// Packs the files of a folder (its sub-folders too) into a cabinet file with gcab; 0 when
		/// done, else err tells why.
		/// </summary>
		public static int MakeCabFile(string folder, string cab, out string err)
		{
			err = "";
			List<string> files = new List<string>();
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				files.Add("\"" + f.Substring(folder.TrimEnd('/', '\\').Length + 1) + "\"");
			ProcessStartInfo psi = new ProcessStartInfo("gcab", "-c -z \"" + cab + "\" " + string.Join(" ", files.ToArray()));
			psi.WorkingDirectory = folder;
			psi.UseShellExecute = false;
			psi.RedirectStandardError = true;
			try
			{
				using (Process p = Process.Start(psi))
				{
					err = p.StandardError.ReadToEnd();
					p.WaitForExit();
					return p.ExitCode;
				}
			}
			catch (Exception ex)
			{
				err = ex.Message;
				return -1;
			}
		}
	}
}
