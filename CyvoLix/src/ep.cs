using System;

namespace CyvoLix
{
	/// <summary>
	/// The program's own text tables.
	/// </summary>
	public class ep
	{
		/// <summary>
		/// The categories of the toolbox, indexed as the performers' StaticCategory reads them.
		/// </summary>
		public static clsUIMessages objCtrlTypes;
		/// <summary>
		/// Messages, captions of the common forms and menu texts of the core.
		/// </summary>
		public static clsUIMessages objMsg;
		public static clsUIMessages objUIForms;
		public static clsUIMessages objMenus;

		static ep()
		{
			string[] cats = new string[] { "Basic", "Internet", "Multimedia", "Communication", "Hardware", "Database", "Logic", "Text", "Utility", "Office", "Others" };
			objCtrlTypes = new clsUIMessages((ushort)cats.Length, 1, "Performer types", 0, "Categories");
			for (ushort i = 0; i < cats.Length; i++)
				objCtrlTypes.SetDefault(i, cats[i]);
			objMsg = new clsUIMessages(96, 1, "Messages", 100, "Messages");
			objMsg.SetDefault(30, "Show non-UI performers");
			objMsg.SetDefault(31, "Properties");
			objMsg.SetDefault(75, "Background image");
			objMsg.SetDefault(95, "Icon");
			objUIForms = new clsUIMessages(6, 1, "Forms", 300, "Common form texts");
			objUIForms.SetDefault(0, "Yes");
			objUIForms.SetDefault(1, "No");
			objUIForms.SetDefault(2, "OK");
			objUIForms.SetDefault(3, "Cancel");
			objUIForms.SetDefault(4, "Methods");
			objUIForms.SetDefault(5, "Events");
			objMenus = new clsUIMessages(19, 1, "Menus", 400, "Menus");
			objMenus.SetDefault(17, "Close page");
			objMenus.SetDefault(18, "Edit texts");
		}
	}
}
