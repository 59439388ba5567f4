using System;
using System.Collections;

namespace CyvoLix
{
	/// <summary>
	/// A list of files (such as mail attachments); each item is a clsPropFile holding the path.
	/// </summary>
	[Serializable]
	public class clsFileList : CollectionBase
	{
		public clsProperty this[int index]
		{
			get { return (clsProperty)List[index]; }
		}
		public void AddFile(string file)
		{
			clsPropFile f = new clsPropFile();
			f.setProperty(file);
			List.Add(f);
		}
	}
}
