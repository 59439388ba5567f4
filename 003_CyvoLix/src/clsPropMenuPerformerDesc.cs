using System;
using System.Collections;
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
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override string ToDispString()
		{
			IPerformer p = ((clsPropPerformer)objProperty).Performer;
			if (p != null)
				return p.InstanceName;
			clsPerformer v = objProperty.getValue() as clsPerformer;
			return v == null || v.ControlID == 0 ? "" : "Performer " + v.ControlID.ToString();
		}
		static EPForm ownerPage(IPerformer p)
		{
			EPForm page = p as EPForm;
			if (page == null && p is Control)
				page = ((Control)p).FindForm() as EPForm;
			return page;
		}
		/// <summary>
		/// The host picks the performer when it has a hook for it; otherwise a menu performer of
		/// the owner's page is picked from a list, or none.
		/// </summary>
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			if (clsAppGlobals.OnRequestPerformer != null)
			{
				object v = newVal;
				if (!clsAppGlobals.OnRequestPerformer(owner, this, tpPerformer, ref v))
					return false;
				objProperty.setProperty(v);
				newVal = objProperty.getValue();
				return true;
			}
			EPForm page = ownerPage(objProperty.owner);
			ArrayList items = new ArrayList();
			ArrayList names = new ArrayList();
			items.Add(null);
			names.Add("(none)");
			clsPerformer cur = objProperty.getValue() as clsPerformer;
			int sel = 0;
			if (page != null && page.Children != null)
			{
				foreach (IPerformer p in page.Children)
				{
					if (!(p is IMenu))
						continue;
					if (cur != null && cur.ControlID == p.ID)
						sel = items.Count;
					items.Add(p);
					names.Add(p.InstanceName);
				}
			}
			dlgPropSelect dlg = new dlgPropSelect();
			dlg.LoadData("Select menu", (string[])names.ToArray(typeof(string)), sel);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			clsPerformer np = new clsPerformer();
			IPerformer chosen = items[dlg.nRet] as IPerformer;
			if (chosen != null)
			{
				np.PageID = ((Iepid)page).ID;
				np.ControlID = chosen.ID;
			}
			objProperty.setProperty(np);
			newVal = np;
			return true;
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
