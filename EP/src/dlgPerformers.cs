/*
 * Shows every toolbox performer type in a tree, one top node per category, each with a child node
 * per type whose tag holds a freshly made object of that type; callers reach the tree through
 * GetTreeView.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyvoLix;

namespace EP
{
	/// <summary>
	/// The performer types of the toolbox by category; each type's node carries a performer of
	/// that type (clsObjNodeType).
	/// </summary>
	public class dlgPerformers : Form
	{
		private TreeView tv = new TreeView();

		public dlgPerformers()
		{
			Text = "Performers";
			tv.Dock = DockStyle.Fill;
			Controls.Add(tv);
			Dictionary<string, TreeNode> cats = new Dictionary<string, TreeNode>();
			clsTypes types = FRMToolbox.Types;
			foreach (clsControlType ct in types.GetAllTypes())
			{
				// A type with a null or empty category is filed under "Performers".
				string cat = string.IsNullOrEmpty(ct.Category) ? "Performers" : ct.Category;
				TreeNode nc;
				if (!cats.TryGetValue(cat, out nc))
				{
					nc = tv.Nodes.Add(cat);
					cats.Add(cat, nc);
				}
				try
				{
					object p = types.MakeObject(ct.AssemblyIndex, ct.ControlType);
					nc.Nodes.Add(ct.Name).Tag = new clsObjNodeType(p);
				}
				catch (Exception ex)
				{
					// The type gets no node, though its category node, already added, stays.
					clsAppGlobals.NotifyException(this, ex);
				}
			}
			tv.ExpandAll();
		}
		public TreeView GetTreeView()
		{
			return tv;
		}
	}
}
