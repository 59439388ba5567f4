using System;
using System.Collections;

namespace CyvoLix
{
	/// <summary>
	/// A list of files (such as mail attachments); each item is a clsPropFile holding the path.
	/// </summary>
	[Serializable]
	public class clsFileList : CollectionBase, ICloneable
	{
		public clsPropFile this[int index]
		{
			get { return (clsPropFile)List[index]; }
		}
		public void AddFile(string file)
		{
			clsPropFile f = new clsPropFile();
			f.setProperty(file);
			List.Add(f);
		}
		/// <summary>
		/// A list of copies of the items.
		/// </summary>
		public object Clone()
		{
			clsFileList l = new clsFileList();
			foreach (clsPropFile f in List)
				l.List.Add(f.Clone2());
			return l;
		}
	}
}
