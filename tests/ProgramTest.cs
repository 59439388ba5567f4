using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyvoLix;

namespace EP.Tests
{
	/// <summary>
	/// The EP program started for a test, with a project of its own in a folder of its own; the
	/// helpers drive it as a user does: its menus, the toolbox's drop, the project tree's
	/// "New action..." and the property window's event list.
	/// </summary>
	public abstract class ProgramTest : IDisposable
	{
		protected readonly string dir = Path.Combine(Path.GetTempPath(), "ep-" + Guid.NewGuid().ToString("N"));
		internal readonly frmMain f;

		/// <summary>
		/// Starts the program with the performer assemblies of the given types in its toolbox.
		/// </summary>
		protected ProgramTest(params Type[] performers)
		{
			Directory.CreateDirectory(dir);
			foreach (Type t in performers)
				FRMToolbox.Types.AddAssembly(t.Assembly);
			f = new frmMain();
			frmMain.objMainForm = f;
			f.Show();
			f.OpenProject(Path.Combine(dir, "p.eprj"));
		}
		public virtual void Dispose()
		{
			// the pages the program opened stay open after its main window in a test process
			foreach (EPForm page in Application.OpenForms.OfType<EPForm>().ToList())
				page.Close();
			f.Close();
			f.Dispose();
			clsTask.OnExecuteTask = null;
			clsAppGlobals.RequestFindPerformer = null;
			clsAppGlobals.OnNotifyInfo = null;
			clsAppGlobals.RunMode = false;
			Directory.Delete(dir, true);
		}
		/// <summary>
		/// What the program shows in its status bar: the last error it was told of.
		/// </summary>
		protected string Status
		{
			get { return Child<StatusBar>(f).Text; }
		}
		/// <summary>
		/// Page > New page: the new page, being designed.
		/// </summary>
		protected EPForm NewPage()
		{
			Click(f.Menu, "&New page");
			return clsAppGlobals.frmActive;
		}
		internal static void Click(Menu m, string text)
		{
			foreach (MenuItem mi in m.MenuItems)
			{
				if (mi.Text == text)
				{
					mi.PerformClick();
					return;
				}
				if (mi.MenuItems.Count > 0 && Find(mi, text) != null)
				{
					Find(mi, text).PerformClick();
					return;
				}
			}
			throw new Exception("no menu " + text);
		}
		internal static MenuItem Find(Menu m, string text)
		{
			foreach (MenuItem mi in m.MenuItems)
			{
				if (mi.Text == text)
					return mi;
			}
			return null;
		}
		/// <summary>
		/// Runs act on the dialog of type T once it shows.
		/// </summary>
		internal static void OnDialog<T>(Action<T> act) where T : Form
		{
			Timer t = new Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				foreach (Form x in Application.OpenForms)
				{
					if (x is T && x.Visible)
					{
						t.Stop();
						act((T)x);
						return;
					}
				}
			};
			t.Start();
		}
		/// <summary>
		/// A performer of a type of the toolbox dropped on the page being designed, as the page's
		/// drag and drop does.
		/// </summary>
		internal static IPerformer Put(Type tp)
		{
			EPForm page = clsAppGlobals.frmActive;
			Point p = page.PointToScreen(new Point(20, 20));
			DataObject drag = new DataObject(clsControlType.CONTROLTYPE, FRMToolbox.Types.GetAllTypes().First(t => t.PerformerType == tp));
			Raise(page, "OnDragDrop", new DragEventArgs(drag, 0, p.X, p.Y, DragDropEffects.Copy, DragDropEffects.Copy));
			return page.FindComponentByID(page.designer.GetMaxID());
		}

		internal static T Child<T>(Control c) where T : Control
		{
			foreach (Control x in c.Controls)
			{
				T t = x as T ?? Child<T>(x);
				if (t != null)
					return t;
			}
			return null;
		}
		internal static void Raise(object target, string method, EventArgs e)
		{
			target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, new object[] { e });
		}
		/// <summary>
		/// The tree node of a method of a performer of the page.
		/// </summary>
		protected TreeNode MethodNode(EPForm page, IPerformer p, string method)
		{
			TreeView tv = Child<TreeView>(f);
			foreach (TreeNode np in tv.Nodes[0].Nodes)
			{
				clsPageHeader h = np.Tag as clsPageHeader;
				if (h == null || h.pageID != ((Iepid)page).ID)
					continue;
				np.Expand();
				foreach (TreeNode nc in np.Nodes)
				{
					foreach (TreeNode nm in nc.Nodes)
					{
						if (((clsControlHeader)nc.Tag).owner == p && ((MethodHeader)nm.Tag).sName == method)
							return nm;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// "New action..." on a method's node, a value for each parameter row as the user gives it:
		/// typed into its text, picked by name from its list, or ticked by name in the actions
		/// dialog of its "..." (names parted by |); null leaves the row as it is.
		/// </summary>
		protected void NewAction(EPForm page, IPerformer p, string method, params string[] args)
		{
			TreeView tv = Child<TreeView>(f);
			tv.SelectedNode = MethodNode(page, p, method);
			Raise(tv.ContextMenu, "OnPopup", EventArgs.Empty);
			OnDialog<dlgAction>(d =>
			{
				TableLayoutPanel tbl = Child<TableLayoutPanel>(d);
				for (int i = 0; i < args.Length; i++)
				{
					Control c = tbl.GetControlFromPosition(1, i);
					string arg = args[i];
					if (arg == null)
						continue;
					if (c is ComboBox)
						((ComboBox)c).SelectedIndex = ((ComboBox)c).FindStringExact(arg);
					else if (!((TextBox)c).ReadOnly)
					{
						c.Text = arg;
						Raise(c, "OnLeave", EventArgs.Empty);
					}
					else
					{
						OnDialog<dlgActions>(a => Tick(a, arg.Split('|')));
						((Button)tbl.GetControlFromPosition(2, i)).PerformClick();
					}
					// a row set makes the rows anew
					Application.DoEvents();
				}
				((Button)d.AcceptButton).PerformClick();
			});
			Click(tv.ContextMenu, "New action...");
		}
		/// <summary>
		/// Ticks the actions and tasks of the given names (none: all) and presses OK.
		/// </summary>
		static void Tick(dlgActions d, params string[] names)
		{
			foreach (TreeNode g in Child<TreeView>(d).Nodes)
			{
				foreach (TreeNode nd in g.Nodes)
					nd.Checked = names.Length == 0 && g.Index == 0 || names.Contains(nd.Text);
			}
			((Button)d.AcceptButton).PerformClick();
		}
		/// <summary>
		/// The action of the project of that name run by the program's task runner.
		/// </summary>
		protected void RunAction(string name)
		{
			clsAction act = f.objPrj.GetActions(0, -1).Single(a => a.sName == name);
			f.ExecuteTask(f.LoadEventHandler(true, act.nID), null, new EPSTDEventArgs(), 0);
		}

		/// <summary>
		/// Double-click on an event in the property window, ticking the actions of the given names
		/// (none: every action).
		/// </summary>
		internal static void Assign(IPerformer p, int eventID, params string[] names)
		{
			clsEPDesignTools.showPerformer(p);
			clsEventWnd events = Child<clsEventWnd>(clsEPDesignTools.frmProperty);
			events.SelectedItem = p.getEventByID(eventID);
			OnDialog<dlgActions>(d => Tick(d, names));
			events.SelectTask();
		}
		/// <summary>
		/// The "..." of a property in the property window, its dialog answered by answer.
		/// </summary>
		internal static void PropertyDialog<T>(IPerformer p, int index, Action<T> answer) where T : Form
		{
			clsEPDesignTools.showPerformer(p);
			clsPropertyWnd pw = Child<clsPropertyWnd>(clsEPDesignTools.frmProperty);
			object btEdit = typeof(clsPropertyWnd).GetField("btEdit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pw);
			btEdit.GetType().GetField("m_nIndex").SetValue(btEdit, index);
			OnDialog<T>(answer);
			pw.CellButtonClick(null, EventArgs.Empty);
		}
		/// <summary>
		/// Picks the item of that name in a selection dialog.
		/// </summary>
		internal static void Pick(dlgPropSelect d, string name)
		{
			ListBox lst = Child<ListBox>(d);
			lst.SelectedIndex = lst.FindStringExact(name);
			// none of that name: cancelled
			((Button)(lst.SelectedIndex < 0 ? d.CancelButton : d.AcceptButton)).PerformClick();
		}
	}
}
