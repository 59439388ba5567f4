/*
 * Holds a menu's item tree as a clsEPMenuItem array property and edits it in dlgMenuEditor.
 * LoadData copies each item into a MenuNode attached to a TreeView node, and edits change only
 * those MenuNodes. On OK, build makes a fresh item array from the tree, carrying over each kept
 * item's ID and task. The descriptor stores that array into the property only when the dialog
 * closes with OK.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The items of a menu performer (a clsEPMenuItem[] tree).
	/// </summary>
	[Serializable]
	public class clsPropMenu : clsProperty
	{
		public clsPropMenu() : base(new clsEPMenuItem[0]) { }
		protected clsPropMenu(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// A deserialized value that is not an item array becomes an empty array, so the casts
			// in ToDispString and Clone2 hold.
			if (!(oValue is clsEPMenuItem[]))
				oValue = new clsEPMenuItem[0];
		}
		public override void setTypeAndValue(object v)
		{
			if (v is clsEPMenuItem[])
				oValue = v;
		}
		public override bool setProperty(object v)
		{
			if (!(v is clsEPMenuItem[]))
				return false;
			oValue = v;
			return true;
		}
		public override clsProperty Clone2()
		{
			clsPropMenu p = (clsPropMenu)MemberwiseClone();
			// Array.Clone copies only the array, so the copy shares the clsEPMenuItem objects
			// themselves; only the top-level order is separate.
			p.oValue = ((clsEPMenuItem[])oValue).Clone();
			return p;
		}
		public override string ToDispString()
		{
			clsEPMenuItem[] items = (clsEPMenuItem[])oValue;
			string[] s = new string[items.Length];
			for (int i = 0; i < s.Length; i++)
				s[i] = items[i].Text.Length > 0 ? items[i].Text : items[i].Name;
			// Shows the top-level count and captions, using the name when a caption is empty;
			// sub-items are not counted. Items "File" and one with no caption named "Item2" give
			// "(2) File, Item2".
			return "(" + items.Length.ToString() + ") " + string.Join(", ", s);
		}
	}
	public class clsPropMenuDesc : clsPropertyDesc
	{
		public clsPropMenuDesc() { clsInit(); }
		public clsPropMenuDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropMenu();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			dlgMenuEditor dlg = new dlgMenuEditor();
			// A value that is not an item array reaches LoadData as null, which addNodes treats as
			// no items.
			dlg.LoadData(objProperty.getValue() as clsEPMenuItem[]);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			objProperty.setProperty(dlg.objRet);
			newVal = objProperty.getValue();
			return true;
		}
	}

	/// <summary>
	/// Edits a tree of menu items: add, add under, delete, move up and down, and each item's
	/// caption ("-" for a separator), name and description. Items kept keep their ID and task.
	/// </summary>
	public class dlgMenuEditor : Form
	{
		/// <summary>
		/// Editable copy of one item. orig points to the item it was loaded from, or is null for a
		/// new one, so build can carry the task over.
		/// </summary>
		class MenuNode
		{
			public int id;
			public string name = "";
			public string text = "";
			public string desc = "";
			public clsEPMenuItem orig = null;
		}
		private TreeView tv = new TreeView();
		private TextBox txtText = new TextBox();
		private TextBox txtName = new TextBox();
		private TextBox txtDesc = new TextBox();
		/// <summary>
		/// Set while showNode fills the text boxes, so their TextChanged handler does not write
		/// those same values back into the node.
		/// </summary>
		private bool bLoading = false;
		public clsEPMenuItem[] objRet = null;

		public dlgMenuEditor()
		{
			SuspendLayout();
			Text = "Menu items";
			tv.HideSelection = false;
			tv.Location = new Point(8, 8);
			tv.Size = new Size(220, 300);
			tv.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			tv.AfterSelect += new TreeViewEventHandler(tv_AfterSelect);
			Controls.Add(tv);
			string[] bts = new string[] { "Add", "Add sub-item", "Delete", "Move up", "Move down" };
			EventHandler[] hs = new EventHandler[] { new EventHandler(btAdd_Click), new EventHandler(btAddSub_Click), new EventHandler(btDel_Click), new EventHandler(btUp_Click), new EventHandler(btDown_Click) };
			for (int i = 0; i < bts.Length; i++)
			{
				Button b = new Button();
				b.Text = bts[i];
				// Three buttons per row, 86 pixels apart. Add, Add sub-item and Delete sit at y 8,
				// and Move up and Move down at y 36.
				b.Location = new Point(236 + (i % 3) * 86, 8 + (i / 3) * 28);
				b.Size = new Size(82, 23);
				b.Click += hs[i];
				Controls.Add(b);
			}
			string[] lbs = new string[] { "Caption", "Name", "Description" };
			TextBox[] txts = new TextBox[] { txtText, txtName, txtDesc };
			for (int i = 0; i < 3; i++)
			{
				Label lb = new Label();
				lb.Text = lbs[i];
				lb.Location = new Point(236, 72 + i * 48);
				lb.Size = new Size(250, 16);
				Controls.Add(lb);
				txts[i].Location = new Point(236, 90 + i * 48);
				txts[i].Size = new Size(250, 20);
				txts[i].TextChanged += new EventHandler(txt_TextChanged);
				Controls.Add(txts[i]);
			}
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new Point(330, 285);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// OK has no DialogResult of its own: btOK_Click builds objRet first and then sets the
			// result, which closes the form.
			btOK.Click += new EventHandler(btOK_Click);
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(411, 285);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.Add(btOK);
			Controls.Add(btCancel);
			CancelButton = btCancel;
			ClientSize = new Size(494, 316);
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
		public void LoadData(clsEPMenuItem[] items)
		{
			tv.Nodes.Clear();
			addNodes(tv.Nodes, items);
			tv.ExpandAll();
			// Selecting the first node fires AfterSelect, which fills the boxes. With an empty
			// tree the boxes are cleared and disabled directly instead.
			if (tv.Nodes.Count > 0)
				tv.SelectedNode = tv.Nodes[0];
			else
				showNode(null);
		}
		void addNodes(TreeNodeCollection nodes, clsEPMenuItem[] items)
		{
			if (items == null)
				return;
			foreach (clsEPMenuItem item in items)
			{
				MenuNode m = new MenuNode();
				m.id = item.ID;
				m.name = item.Name;
				m.text = item.Text;
				m.desc = item.Description;
				m.orig = item;
				TreeNode tn = new TreeNode(caption(m));
				tn.Tag = m;
				nodes.Add(tn);
				addNodes(tn.Nodes, item.SubItems);
			}
		}
		static string caption(MenuNode m)
		{
			return m.text.Length > 0 ? m.text : m.name;
		}
		/// <summary>
		/// Largest ID anywhere in the tree, sub-items included, or 0 for an empty tree. newNode
		/// adds 1, so IDs 1, 2 and 5 give a new item 6.
		/// </summary>
		int maxID(TreeNodeCollection nodes)
		{
			int n = 0;
			foreach (TreeNode tn in nodes)
				n = Math.Max(n, Math.Max(((MenuNode)tn.Tag).id, maxID(tn.Nodes)));
			return n;
		}
		void showNode(TreeNode tn)
		{
			bLoading = true;
			MenuNode m = tn == null ? null : (MenuNode)tn.Tag;
			txtText.Text = m == null ? "" : m.text;
			txtName.Text = m == null ? "" : m.name;
			txtDesc.Text = m == null ? "" : m.desc;
			// With no node selected, the boxes are emptied and disabled.
			txtText.Enabled = txtName.Enabled = txtDesc.Enabled = (m != null);
			bLoading = false;
		}
		private void tv_AfterSelect(object sender, TreeViewEventArgs e)
		{
			showNode(e.Node);
		}
		private void txt_TextChanged(object sender, EventArgs e)
		{
			// Any change copies all three fields into the node's MenuNode. The tree caption is
			// then refreshed to show the caption text, or the name when that is empty.
			if (bLoading || tv.SelectedNode == null)
				return;
			MenuNode m = (MenuNode)tv.SelectedNode.Tag;
			m.text = txtText.Text;
			m.name = txtName.Text;
			m.desc = txtDesc.Text;
			tv.SelectedNode.Text = caption(m);
		}
		TreeNode newNode()
		{
			MenuNode m = new MenuNode();
			m.id = maxID(tv.Nodes) + 1;
			m.name = "Item" + m.id.ToString();
			m.text = m.name;
			TreeNode tn = new TreeNode(caption(m));
			tn.Tag = m;
			return tn;
		}
		private void btAdd_Click(object sender, EventArgs e)
		{
			TreeNode tn = newNode();
			TreeNode sel = tv.SelectedNode;
			// A new item goes right after the selected one among its siblings, or at the end of
			// the top level when nothing is selected.
			TreeNodeCollection nodes = sel == null || sel.Parent == null ? tv.Nodes : sel.Parent.Nodes;
			nodes.Insert(sel == null ? nodes.Count : sel.Index + 1, tn);
			tv.SelectedNode = tn;
		}
		private void btAddSub_Click(object sender, EventArgs e)
		{
			if (tv.SelectedNode == null)
			{
				// Without a selection, the item is added at the top level instead.
				btAdd_Click(sender, e);
				return;
			}
			TreeNode tn = newNode();
			tv.SelectedNode.Nodes.Add(tn);
			tv.SelectedNode.Expand();
			tv.SelectedNode = tn;
		}
		private void btDel_Click(object sender, EventArgs e)
		{
			TreeNode sel = tv.SelectedNode;
			if (sel != null)
			{
				sel.Remove();
				// Syncs the boxes with whatever the TreeView now selects after the removal,
				// possibly nothing.
				showNode(tv.SelectedNode);
			}
		}
		void move(int d)
		{
			TreeNode sel = tv.SelectedNode;
			if (sel == null)
				return;
			TreeNodeCollection nodes = sel.Parent == null ? tv.Nodes : sel.Parent.Nodes;
			// Moves only among siblings; d is -1 or 1, and a move past either end is ignored.
			int i = sel.Index + d;
			if (i < 0 || i >= nodes.Count)
				return;
			// Removing first makes i, computed from the old index, the right target. With A, B, C,
			// moving B down removes it, giving A, C, then inserts at 2, giving A, C, B.
			sel.Remove();
			nodes.Insert(i, sel);
			// Reselects the moved node, keeping it selected in its new place.
			tv.SelectedNode = sel;
		}
		private void btUp_Click(object sender, EventArgs e)
		{
			move(-1);
		}
		private void btDown_Click(object sender, EventArgs e)
		{
			move(1);
		}
		/// <summary>
		/// New items are made for the whole tree, since items cannot drop sub-items; an item that
		/// was there before passes its task on to its new one.
		/// </summary>
		clsEPMenuItem[] build(TreeNodeCollection nodes)
		{
			clsEPMenuItem[] items = new clsEPMenuItem[nodes.Count];
			for (int i = 0; i < nodes.Count; i++)
			{
				MenuNode m = (MenuNode)nodes[i].Tag;
				// The new item keeps the node's ID, so loaded items keep theirs and added ones
				// keep what newNode gave.
				clsEPMenuItem item = new clsEPMenuItem(m.id);
				item.Name = m.name;
				item.SetText(m.text);
				item.Description = m.desc;
				// Only loaded items have orig; the task of the old item's base event is set on the
				// new item's base event.
				if (m.orig != null)
					item.EventObject.getBaseEvent().setTask(m.orig.EventObject.getBaseEvent().getTask());
				// Sub-items are built recursively and attached in tree order.
				foreach (clsEPMenuItem sub in build(nodes[i].Nodes))
					item.AddSubItem(sub);
				items[i] = item;
			}
			return items;
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			objRet = build(tv.Nodes);
			DialogResult = DialogResult.OK;
		}
	}
}
