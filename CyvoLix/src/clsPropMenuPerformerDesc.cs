using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A menu performer (an IMenu) of the owner's page, used as a main or context menu.
	/// </summary>
	public class clsPropMenuPerformerDesc : clsPropPerformerDesc
	{
		public clsPropMenuPerformerDesc() { tpPerformer = typeof(IMenu); }
		public clsPropMenuPerformerDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
			tpPerformer = typeof(IMenu);
		}
		/// <summary>
		/// The context menu of a menu performer named by v (a clsPerformer), or of v itself.
		/// </summary>
		public static ContextMenu ToContextMenu(object v)
		{
			ContextMenu cm = v as ContextMenu;
			if (cm != null)
				return cm;
			IMenu m = v as IMenu;
			clsPerformer p = v as clsPerformer;
			if (m == null && p != null && p.ControlID != 0 && clsAppGlobals.RequestFindPerformer != null)
				m = clsAppGlobals.RequestFindPerformer(p.PageID, p.ControlID, true, false) as IMenu;
			return m == null ? null : m.CreateMenus(MenuType.ContextMenu) as ContextMenu;
		}
	}
}
