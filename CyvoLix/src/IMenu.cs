using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A performer that gives a page or another performer its main or context menu.
	/// </summary>
	public interface IMenu
	{
		/// <summary>
		/// A new menu of the given kind, or null when the performer has no items.
		/// </summary>
		Menu CreateMenus(MenuType type);
		/// <summary>
		/// Raised when the items are edited, so the host can build its menu again.
		/// </summary>
		event EventHandler OnMenuChange;
	}
}
