using System;

namespace CyvoLix
{
	/// <summary>
	/// Marks a performer that exists only inside the designer, such as the collection standing for
	/// a multi-selection: it is not on a page, not saved and has no actions of its own.
	/// </summary>
	public interface IInternal
	{
	}
}
