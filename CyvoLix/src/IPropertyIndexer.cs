using System;

namespace CyvoLix
{
	/// <summary>
	/// A property value that holds named entries (such as the variables of a page), so an editor
	/// can offer the names for selection.
	/// </summary>
	public interface IPropertyIndexer
	{
		string[] GetIndexNames();
	}
}
