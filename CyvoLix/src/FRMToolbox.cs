using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The toolbox: the performer types of clsAppGlobals.PerformerFactory (a clsTypes; one is made
	/// when the host set none), by category. Picking a type tells the owner (setOwner); dragging it
	/// onto a page makes a performer of it on the page.
	/// </summary>
	public class FRMToolbox : Form
	{
		private TreeView tvTypes;
		private ImageList imgs;
		private ToolSelectChangeEvent owner = null;
		private bool bNotified = false;

		public FRMToolbox()
		{
			Text = "Toolbox";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			Bounds = new Rectangle(10, 80, 200, 420);
			imgs = new ImageList();
			imgs.ImageSize = new Size(16, 16);
			imgs.ColorDepth = ColorDepth.Depth32Bit;
			tvTypes = new TreeView();
			tvTypes.Dock = DockStyle.Fill;
			tvTypes.ImageList = imgs;
			tvTypes.HideSelection = false;
			tvTypes.AfterSelect += new TreeViewEventHandler(tvTypes_AfterSelect);
			tvTypes.ItemDrag += new ItemDragEventHandler(tvTypes_ItemDrag);
			ContextMenu menu = new ContextMenu();
			menu.MenuItems.Add(new MenuItem("Add performers from file...", new EventHandler(mnuAdd_Click)));
			menu.MenuItems.Add(new MenuItem("Remove performer types...", new EventHandler(mnuRemove_Click)));
			tvTypes.ContextMenu = menu;
			Controls.Add(tvTypes);
			LoadTypes();
		}
		/// <summary>
		/// The types shown; a factory is set up with the core's own performers when there is none.
		/// </summary>
		public static clsTypes Types
		{
			get
			{
				if (clsAppGlobals.PerformerFactory == null)
					clsAppGlobals.PerformerFactory = new clsTypes();
				return clsAppGlobals.PerformerFactory as clsTypes;
			}
		}
		public void LoadTypes()
		{
			tvTypes.BeginUpdate();
			tvTypes.Nodes.Clear();
			imgs.Images.Clear();
			imgs.Images.Add(new Bitmap(16, 16));
			clsTypes types = Types;
			if (types != null)
			{
				Dictionary<string, TreeNode> cats = new Dictionary<string, TreeNode>();
				foreach (clsControlType ct in types.GetAllTypes())
				{
					string cat = string.IsNullOrEmpty(ct.Category) ? "Performers" : ct.Category;
					TreeNode nc;
					if (!cats.TryGetValue(cat, out nc))
					{
						nc = new TreeNode(cat);
						cats.Add(cat, nc);
						tvTypes.Nodes.Add(nc);
					}
					int img = 0;
					if (ct.Icon != null)
					{
						imgs.Images.Add(ct.Icon);
						img = imgs.Images.Count - 1;
					}
					TreeNode n = new TreeNode(ct.Name, img, img);
					n.Tag = ct;
					n.ToolTipText = ct.Description;
					nc.Nodes.Add(n);
				}
			}
			tvTypes.ExpandAll();
			tvTypes.EndUpdate();
		}
		/// <summary>
		/// The handler told of each type picked: the page designer that is active.
		/// </summary>
		public void setOwner(ToolSelectChangeEvent eh)
		{
			owner = eh;
			bNotified = false;
		}
		/// <summary>
		/// Tells the owner that no type is picked any more, as the toolbox closes.
		/// </summary>
		public void notifyClose()
		{
			if (bNotified)
				return;
			bNotified = true;
			if (owner != null)
				owner(this, new ToolSelectChangeEventArgs(null));
		}
		public clsControlType SelectedType
		{
			get { return tvTypes.SelectedNode == null ? null : tvTypes.SelectedNode.Tag as clsControlType; }
		}
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (!e.Cancel)
				notifyClose();
		}
		private void tvTypes_AfterSelect(object sender, TreeViewEventArgs e)
		{
			clsControlType ct = e.Node == null ? null : e.Node.Tag as clsControlType;
			if (ct != null && owner != null)
				owner(this, new ToolSelectChangeEventArgs(ct));
		}
		private void tvTypes_ItemDrag(object sender, ItemDragEventArgs e)
		{
			TreeNode n = e.Item as TreeNode;
			clsControlType ct = n == null ? null : n.Tag as clsControlType;
			if (ct != null)
			{
				tvTypes.SelectedNode = n;
				tvTypes.DoDragDrop(new DataObject(clsControlType.CONTROLTYPE, ct), DragDropEffects.Copy);
			}
		}
		private void mnuAdd_Click(object sender, EventArgs e)
		{
			clsTypes types = Types;
			if (types == null)
				return;
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Assemblies (*.dll;*.exe)|*.dll;*.exe|All files|*.*";
			dlg.Title = "Add performers from file";
			// the program's folder, where the performer files are
			dlg.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
			if (clsAppGlobals.ShowModule(dlg, this) != DialogResult.OK)
				return;
			string msg;
			try
			{
				switch (types.AddAssemblyFile(dlg.FileName))
				{
					case enumAddFileResult.OK:
						LoadTypes();
						return;
					case enumAddFileResult.SYS:
						msg = "This is a system assembly.";
						break;
					case enumAddFileResult.ADDED:
						msg = "The performers of this file are in the toolbox already.";
						break;
					case enumAddFileResult.NOTYPES:
						msg = "The file has no performers.";
						break;
					default:
						return;
				}
			}
			catch (Exception ex)
			{
				msg = ex.Message;
			}
			clsAppGlobals.MsgBox(this, msg, Text, MessageBoxButtons.OK);
		}
		private void mnuRemove_Click(object sender, EventArgs e)
		{
			clsTypes types = Types;
			if (types == null)
				return;
			dlgDelType dlg = new dlgDelType(types);
			clsAppGlobals.ShowModule(dlg, this);
			if (dlg.bChanged)
				LoadTypes();
		}
	}
}
