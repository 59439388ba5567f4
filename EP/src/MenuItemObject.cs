using System.Windows.Forms;

namespace EP
{
	/// <summary>
	/// A menu item carrying the object it acts on.
	/// </summary>
	public class MenuItemObject : MenuItem
	{
		public object data = null;
		public MenuItemObject(string text) : base(text)
		{
		}
	}
}
