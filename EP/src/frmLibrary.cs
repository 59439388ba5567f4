using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using CyvoLix;

namespace EP
{
	/// <summary>
	/// The performer libraries (the library files listed in the registry), their categories and
	/// their items. An item keeps performers of a page; dragged onto a page being designed it makes
	/// copies of them there.
	/// </summary>
	public class frmLibrary : Form
	{
		private TreeView tv = new TreeView();
		private Library libs = new Library();

		public frmLibrary()
		{
			Text = "Library";
			tv.Dock = DockStyle.Fill;
			tv.HideSelection = false;
			tv.ItemDrag += new ItemDragEventHandler(tv_ItemDrag);
			tv.MouseDown += delegate(object sender, MouseEventArgs e) { tv.SelectedNode = tv.GetNodeAt(e.X, e.Y); };
			tv.ContextMenu = new ContextMenu(new MenuItem[] {
				new MenuItem("New library...", new EventHandler(mnuNewLibrary)),
				new MenuItem("New category...", new EventHandler(mnuNewCategory)),
				new MenuItem("Store selected performers...", new EventHandler(mnuStore)),
				new MenuItem("Delete", new EventHandler(mnuDelete)) });
			Controls.Add(tv);
			for (int i = 0; i < libs.Count; i++)
				addLibrary(libs.GetLib(i));
		}
		private void addLibrary(string file)
		{
			LibItem lib = new LibItem();
			lib.sDir = Path.GetDirectoryName(file);
			lib.Name = Path.GetFileNameWithoutExtension(file);
			TreeNode nd = tv.Nodes.Add(lib.Name);
			nd.Tag = lib;
			fill(nd);
		}
		/// <summary>
		/// The categories and the items of a library or category node.
		/// </summary>
		private void fill(TreeNode nd)
		{
			LibItem lib = (LibItem)nd.Tag;
			ADODB db = new ADODB(lib.DBFile);
			nd.Nodes.Clear();
			foreach (object[] r in db.GetRows(lib.CatQuery()))
			{
				LibCat cat = new LibCat(lib);
				cat.sDir = lib.sDir;
				cat.CatID = Convert.ToInt32(r[0]);
				cat.Name = Convert.ToString(r[1]);
				TreeNode nc = nd.Nodes.Add(cat.Name);
				nc.Tag = cat;
				fill(nc);
			}
			foreach (object[] r in db.GetRows(lib.ItemQuery("")))
				nd.Nodes.Add(Convert.ToString(r[1])).Tag = Convert.ToInt32(r[0]);
		}
		private static LibItem owner(TreeNode nd)
		{
			while (nd != null && !(nd.Tag is LibItem))
				nd = nd.Parent;
			return nd == null ? null : (LibItem)nd.Tag;
		}
		/// <summary>
		/// Makes a library file (its tables) and lists it.
		/// </summary>
		public void NewLibrary(string file)
		{
			ADODB db = new ADODB(file);
			db.ExecuteSQL("CREATE TABLE IF NOT EXISTS Category (CatID INTEGER PRIMARY KEY, ParentID INTEGER, CatName TEXT)");
			db.ExecuteSQL("CREATE TABLE IF NOT EXISTS Library (ItemID INTEGER PRIMARY KEY, ItemName TEXT, ItemDescription TEXT, ItemType INTEGER, Data BLOB)");
			db.ExecuteSQL("CREATE TABLE IF NOT EXISTS CatLib (CatID INTEGER, ItemID INTEGER)");
			int n = libs.Count;
			libs.SetLib(n, file);
			libs.Count = n + 1;
			addLibrary(file);
		}
		/// <summary>
		/// A category in the library or category of a node; false if it has one of that name.
		/// </summary>
		public bool NewCategory(TreeNode nd, string name)
		{
			LibItem lib = (LibItem)nd.Tag;
			ADODB db = new ADODB(lib.DBFile);
			if (db.Get1Int32(lib.CatCheck(name)) != 0)
				return false;
			db.ExecuteSQL(lib.AddCat(name));
			fill(nd);
			return true;
		}
		/// <summary>
		/// The performers selected on a page being designed: its selected controls and its
		/// selected non-UI performer.
		/// </summary>
		internal static IPerformer[] SelectedPerformers(EPForm page)
		{
			System.Collections.Generic.List<IPerformer> ps = new System.Collections.Generic.List<IPerformer>();
			IPerformer[] sel = page.designer.getSelectedControls();
			if (sel != null)
				ps.AddRange(sel);
			if (page.designer.nSelectedNonUIChild >= 0)
				ps.Add(page.GetNonUIChild(page.designer.nSelectedNonUIChild));
			return ps.ToArray();
		}
		/// <summary>
		/// Keeps the performers selected on the page being designed as an item of the library or
		/// category of a node.
		/// </summary>
		public void StoreSelected(TreeNode nd, string name)
		{
			EPForm page = clsAppGlobals.frmActive;
			if (page == null || page.designer == null)
				return;
			IPerformer[] ps = SelectedPerformers(page);
			if (ps.Length == 0)
				return;
			LibItemData data = new LibItemData(name, ps);
			MemoryStream ms = new MemoryStream();
			new BinaryFormatter().Serialize(ms, data);
			LibItem lib = (LibItem)nd.Tag;
			ADODB db = new ADODB(lib.DBFile);
			int id = db.Insert("INSERT INTO Library (ItemName, ItemDescription, ItemType, Data) VALUES (@p0, @p1, 0, @p2)", name, data.Description, ms.ToArray());
			LibCat cat = lib as LibCat;
			if (cat != null)
				db.ExecuteSQL("INSERT INTO CatLib (CatID, ItemID) VALUES (@p0, @p1)", cat.CatID, id);
			fill(nd);
		}
		/// <summary>
		/// The performers an item keeps.
		/// </summary>
		public LibItemData GetItem(TreeNode nd)
		{
			object bs = new ADODB(owner(nd.Parent).DBFile).Get1Value("SELECT Data FROM Library WHERE ItemID=@p0", (int)nd.Tag);
			return (LibItemData)new BinaryFormatter().Deserialize(new MemoryStream((byte[])bs));
		}
		/// <summary>
		/// Deletes an item, or a category with its categories and the items filed only there.
		/// </summary>
		public void Delete(TreeNode nd)
		{
			LibItem lib = owner(nd.Parent);
			if (lib == null)
				return;
			ADODB db = new ADODB(lib.DBFile);
			LibCat cat = nd.Tag as LibCat;
			if (cat == null)
			{
				db.ExecuteSQL("DELETE FROM CatLib WHERE ItemID=@p0", (int)nd.Tag);
				db.ExecuteSQL("DELETE FROM Library WHERE ItemID=@p0", (int)nd.Tag);
			}
			else
			{
				foreach (TreeNode n in nd.Nodes)
				{
					if (n.Tag is LibCat)
						Delete(n);
				}
				db.ExecuteSQL("DELETE FROM Library WHERE ItemID IN (SELECT ItemID FROM CatLib WHERE CatID=@p0) AND ItemID NOT IN (SELECT ItemID FROM CatLib WHERE CatID<>@p0)", cat.CatID);
				db.ExecuteSQL("DELETE FROM CatLib WHERE CatID=@p0", cat.CatID);
				cat.DeleteChildren();
				cat.Delete();
			}
			nd.Remove();
		}
		private string askName(string title)
		{
			Form dlg = new Form();
			dlg.Text = title;
			dlg.Height = 90;
			TextBox txt = new TextBox() { Dock = DockStyle.Top };
			Button ok = new Button() { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			dlg.Controls.Add(txt);
			dlg.Controls.Add(ok);
			dlg.AcceptButton = ok;
			if (clsAppGlobals.ShowModule(dlg, this) != DialogResult.OK || txt.Text.Length == 0)
				return null;
			return txt.Text;
		}
		private void mnuNewLibrary(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Libraries (*.eplib)|*.eplib";
			dlg.InitialDirectory = new LibItem().sDir;
			if (clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
				NewLibrary(dlg.FileName);
		}
		private void mnuNewCategory(object sender, EventArgs e)
		{
			if (tv.SelectedNode == null || !(tv.SelectedNode.Tag is LibItem))
				return;
			string s = askName("New category");
			if (s != null && !NewCategory(tv.SelectedNode, s))
				clsAppGlobals.MsgBox(this, "The category exists already.", Text, MessageBoxButtons.OK);
		}
		private void mnuStore(object sender, EventArgs e)
		{
			if (tv.SelectedNode == null || !(tv.SelectedNode.Tag is LibItem))
				return;
			string s = askName("Item name");
			if (s != null)
				StoreSelected(tv.SelectedNode, s);
		}
		private void mnuDelete(object sender, EventArgs e)
		{
			if (tv.SelectedNode != null)
				Delete(tv.SelectedNode);
		}
		private void tv_ItemDrag(object sender, ItemDragEventArgs e)
		{
			TreeNode nd = e.Item as TreeNode;
			if (nd != null && nd.Tag is int)
				tv.DoDragDrop(new DataObject(DataObjectLibItem.FORMAT, new DataObjectLibItem(GetItem(nd))), DragDropEffects.Copy);
		}
	}
}
