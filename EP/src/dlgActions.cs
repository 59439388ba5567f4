/*
 * Lists every action of the project (GetActions with performer -1) and every task under two
 * checkable groups. On OK, it gathers the ticked entries into Selected, in the form that
 * clsProject.NewTask takes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyvoLix;

namespace EP
{
	/// <summary>
	/// Picks actions and tasks of the project, in the order they are listed.
	/// </summary>
	public class dlgActions : Form
	{
		private TreeView tv = new TreeView();
		public clsPerformerActions[] Selected = null;

		public dlgActions()
		{
			Text = "Actions and tasks";
			tv.CheckBoxes = true;
			tv.Dock = DockStyle.Fill;
			Button ok = new Button();
			ok.Text = "OK";
			ok.Dock = DockStyle.Bottom;
			ok.Click += new EventHandler(ok_Click);
			Controls.Add(tv);
			Controls.Add(ok);
			AcceptButton = ok;
		}
		public void LoadData(clsProject prj)
		{
			TreeNode acts = tv.Nodes.Add("Actions");
			foreach (clsAction act in prj.GetActions(0, -1))
			{
				ActionEventListHeader h = new ActionEventListHeader();
				h.ah = new ActionHeader();
				h.ah.objAct = act;
				acts.Nodes.Add(act.sName).Tag = h;
			}
			TreeNode tasks = tv.Nodes.Add("Tasks");
			foreach (object[] r in prj.GetTasks())
			{
				TaskEventListHeader h = new TaskEventListHeader();
				h.TaskID = Convert.ToInt32(r[0]);
				tasks.Nodes.Add(Convert.ToString(r[1])).Tag = h;
			}
			tv.ExpandAll();
		}
		private void ok_Click(object sender, EventArgs e)
		{
			List<clsPerformerActions> lst = new List<clsPerformerActions>();
			// Only the entries under the two groups count; ticking a group itself selects nothing.
			// Entries come out in tree order: ticked actions by ActionID, then ticked tasks by
			// TaskID. NewTask keeps that order as the items' sequence.
			foreach (TreeNode g in tv.Nodes)
			{
				foreach (TreeNode nd in g.Nodes)
				{
					ActionEventListHeader h = (ActionEventListHeader)nd.Tag;
					if (nd.Checked)
					{
						clsPerformerActions a = new clsPerformerActions();
						a.bIsTask = h.IsTask;
						a.ActionID = h.ActionID;
						lst.Add(a);
					}
				}
			}
			Selected = lst.ToArray();
			DialogResult = DialogResult.OK;
		}
	}
}
