using System;
using System.IO;

namespace EP
{
	/// <summary>
	/// Folder helpers of the setup wizard.
	/// </summary>
	public class UtilFiles
	{
		/// <summary>
		/// A new empty folder under the temporary folder.
		/// </summary>
		public static string CreateTempFolder()
		{
			string s = Path.Combine(Path.GetTempPath(), "EP" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(s);
			return s;
		}
		/// <summary>
		/// Deletes the files and folders in a folder, keeping the folder.
		/// </summary>
		public static void RemoveFolderContents(string folder)
		{
			foreach (string f in Directory.GetFiles(folder))
				File.Delete(f);
			foreach (string d in Directory.GetDirectories(folder))
				Directory.Delete(d, true);
		}
	}
}
