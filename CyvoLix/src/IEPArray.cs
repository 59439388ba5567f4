using System;

namespace CyvoLix
{
	/// <summary>
	/// An Array performer that other performers fill: the FTP browser binds its Files and Folders
	/// to one and fills one with selected or all names.
	/// </summary>
	public interface IEPArray
	{
		/// <summary>
		/// Replaces the items with the strings given; null empties the array.
		/// </summary>
		void MakeStringArray(string[] items);
		/// <summary>
		/// Adds one item at the end.
		/// </summary>
		void AppendItem(object item);
	}
}
