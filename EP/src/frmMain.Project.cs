using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyvoLix;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("EP.Tests")]

namespace EP
{
	/// <summary>
	/// The start of the program: the main window with its menus and the project tree (pages,
	/// their performers, the performers' methods and the actions made from them, and the tasks),
	/// the project behind objPrj, and the host's side of the core's hooks.
	/// </summary>
	internal partial class frmMain
	{
		public static frmMain objMainForm = null;
		public static frmMap objMap = null;
		public static string sPrjFile = "";
		public clsProject objPrj = null;
		/// <summary>
		/// The page objects made so far, by page ID: in the designer, or running.
		/// </summary>
		private Dictionary<int, EPForm> pages = new Dictionary<int, EPForm>();
		private TreeView tvPrj;
		private StatusBar sbInfo;
		private ImageListMan imgMan = new ImageListMan();

		static frmMain()
		{
			objUIMenu.SetDefault((int)main.cmProperty, "Properties");
			objUIMenu.SetDefault((int)SPECIAL_MENUS.mnuPerformer, "Performers");
			objUIMenu.SetDefault(59, "Zoom");
			objUIMenu.SetDefault(60, "Reload");
		}

		[STAThread]
		static void Main()
		{
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(currentDomain_UnhandledException);
			Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { currentDomain_UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, false)); };
			objMainForm = new frmMain();
			Application.Run(objMainForm);
		}

		public frmMain()
		{
			clsAppGlobals.objUIText = objUIText;
			clsAppGlobals.OnNotifyInfo = new NotifyInfo(showInfo);
			clsAppGlobals.OnLoadEventHandler = new fnLoadEventHandler(LoadEventHandler);
			clsAppGlobals.RequestFindPerformer = new fnFindPerformer(FindPerformer);
			clsAppGlobals.ParsePerformerID = new fnFindPerformerID(ParsePerformerID);
			clsAppGlobals.GetPageByID = new fnGetPageByID(GetPage);
			clsAppGlobals.SetupScreenSaver = new fnBoolNotify(setupScreenSaver);
			clsAppGlobals.ExitScreenSaver = new fnSimpleNotify(exitScreenSaver);
			clsAppGlobals.FindPageByHandle = new fnFindPageByHandle(FindPageByHandle);
			clsTask.OnExecuteTask = new fnExecuteTask(ExecuteTask);
			clsEPDesignTools.OnSelectHandler = new SelectHandler(selectEventHandler);
			clsTypes.OnSaveAssemblies = new fnOnSaveAssemblies(saveAssemblies);
			clsAppGlobals.OnCreateObjectsFromLib = new fnCreateObjectsFromLib(createObjectsFromLib);
			clsAppGlobals.DoCopy = new EventHandler(doCopy);
			clsAppGlobals.DoPaste = new EventHandler(doPaste);
			clsAppGlobals.OnAddPageMenus = new fnAddPageMenus(addPageMenus);
			clsAppGlobals.OnDeleteComponent = new fnNotifyFramework(deleteComponent);
			clsAppGlobals.OnHideAllNonUIWindow = new fnPageWork(hideAllNonUIWindow);
			clsAppGlobals.OnRequestActions = new fnRequestActions(requestActions);
			clsAppGlobals.GetProjectPages = new fnGetPerformers(getProjectPages);
			loadAssemblies();
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			imgMan.ImgList = new ImageList();
			for (int i = 0; i <= (int)enumProjectIcons.Database; i++)
				imgMan.ImgList.Images.Add(new Bitmap(16, 16));
			tvPrj = new TreeView();
			tvPrj.Dock = DockStyle.Fill;
			tvPrj.ImageList = imgMan.ImgList;
			tvPrj.HideSelection = false;
			tvPrj.BeforeExpand += new TreeViewCancelEventHandler(tvPrj_BeforeExpand);
			tvPrj.MouseDown += new MouseEventHandler(tvPrj_MouseDown);
			tvPrj.ContextMenu = new ContextMenu();
			tvPrj.ContextMenu.Popup += new EventHandler(tvPrj_Popup);
			sbInfo = new StatusBar();
			MainMenu mm = new MainMenu();
			mm.MenuItems.Add("&File", new MenuItem[] {
				new MenuItem("&New project...", new EventHandler(mnuNewProject)),
				new MenuItem("&Open project...", new EventHandler(mnuOpenProject)),
				new MenuItem("&Save project", new EventHandler(mnuSaveProject)),
				new MenuItem("Setup &wizard...", new EventHandler(mnuSetup)),
				new MenuItem("E&xit", new EventHandler(mnuExit)) });
			mm.MenuItems.Add("&Page", new MenuItem[] {
				new MenuItem("&New page", new EventHandler(mnuNewPage)),
				new MenuItem("&Design", new EventHandler(mnuDesign)),
				new MenuItem("&Run", new EventHandler(mnuRun)),
				new MenuItem("Application &map", new EventHandler(mnuMap)) });
			mm.MenuItems.Add(objUIText.GetText(objUIMenu, (ushort)SPECIAL_MENUS.mnuPerformer), new MenuItem[] {
				new MenuItem("&Toolbox", new EventHandler(clsEPDesignTools.showToolbox)),
				new MenuItem(objUIText.GetText(objUIMenu, (ushort)main.cmProperty), new EventHandler(mnuProperties)),
				new MenuItem("Performer &reference", new EventHandler(createPerformerReference)),
				new MenuItem("&Library", new EventHandler(mnuLibrary)) });
			mm.MenuItems.Add("&Window", new MenuItem[] { new MenuItem("&Minimize", new EventHandler(onMinimizeApp)) });
			Menu = mm;
			Controls.Add(tvPrj);
			Controls.Add(sbInfo);
			ClientSize = new Size(320, 420);
			StartPosition = FormStartPosition.Manual;
			Location = new Point(220, 10);
			Text = "EP";
			FormClosing += new FormClosingEventHandler(frmMain_FormClosing);
		}

		#region project
		/// <summary>
		/// Opens (or with a new file makes) the project of a database file.
		/// </summary>
		public void OpenProject(string file)
		{
			CloseProject();
			objPrj = new clsProject(file);
			sPrjFile = file;
			Text = "EP - " + objPrj.Name;
			loadTree();
		}
		public void CloseProject()
		{
			if (objMap != null && !objMap.IsDisposed)
				objMap.Close();
			foreach (EPForm page in pages.Values)
			{
				if (!page.IsDisposed)
					page.Close();
			}
			pages.Clear();
			objPrj = null;
			tvPrj.Nodes.Clear();
		}
		/// <summary>
		/// Saves every page being designed.
		/// </summary>
		public void SaveProject()
		{
			foreach (EPForm page in pages.Values)
			{
				if (!page.IsDisposed && page.InDesignMode())
					objPrj.SavePage(page);
			}
		}
		private void loadTree()
		{
			tvPrj.BeginUpdate();
			tvPrj.Nodes.Clear();
			TreeNode root = new TreeNode(objPrj.Name, (int)enumProjectIcons.Project, (int)enumProjectIcons.Project);
			tvPrj.Nodes.Add(root);
			foreach (object[] r in objPrj.GetPages())
				root.Nodes.Add(pageNode(Convert.ToInt32(r[0]), Convert.ToString(r[1])));
			TreeNode tasks = new TreeNode("Tasks", (int)enumProjectIcons.Tasks, (int)enumProjectIcons.Tasks);
			tasks.Tag = enumProjectIcons.Tasks;
			foreach (object[] r in objPrj.GetTasks())
				tasks.Nodes.Add(new TreeNode(Convert.ToString(r[1]), (int)enumProjectIcons.Task, (int)enumProjectIcons.Task));
			root.Nodes.Add(tasks);
			root.Expand();
			tvPrj.EndUpdate();
		}
		private TreeNode pageNode(int id, string name)
		{
			clsPageHeader h = new clsPageHeader();
			h.pageID = id;
			h.pageName = name;
			h.imgMan = imgMan;
			TreeNode nd = new TreeNode(name, (int)enumProjectIcons.PageTemplate, (int)enumProjectIcons.PageTemplate);
			nd.Tag = h;
			nd.Nodes.Add("");
			return nd;
		}
		/// <summary>
		/// A page node lists the page and its performers, each with its methods and the actions
		/// made from them; it is filled again each time it opens.
		/// </summary>
		private void tvPrj_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			clsPageHeader h = e.Node.Tag as clsPageHeader;
			if (h == null)
				return;
			EPForm page = GetPage(h.pageID);
			h.objTemplate.page = page;
			e.Node.Nodes.Clear();
			List<IPerformer> lst = new List<IPerformer>();
			lst.Add(page);
			clsPropPerformerDesc.AddPerformers(page, lst);
			if (page.Children != null)
				lst.AddRange(page.Children);
			foreach (IPerformer p in lst)
			{
				clsControlHeader c = new clsControlHeader();
				c.objPageHeader = h;
				c.owner = p;
				c.ControlID = p == page ? 0 : p.ID;
				c.sName = p.InstanceName;
				c.sType = p.StaticTypeName;
				int img = imgMan.GetImageIndex(p);
				TreeNode nc = new TreeNode(c.sName + " (" + c.sType + ")", img, img);
				nc.Tag = c;
				List<clsAction> acts = objPrj.GetActions(h.pageID, c.ControlID);
				for (int i = 0; i < p.getMethodCount(); i++)
				{
					MethodHeader m = new MethodHeader();
					m.objControl = c;
					m.method = p.getMethod(i);
					m.methodIndex = i;
					m.sName = m.method.MethodName;
					m.sDesc = m.method.MethodDesc;
					TreeNode nm = new TreeNode(m.sName, (int)enumProjectIcons.Method, (int)enumProjectIcons.Method);
					nm.Tag = m;
					foreach (clsAction act in acts)
					{
						if (act.nMethodID == m.method.Index)
							nm.Nodes.Add(actionNode(m, act));
					}
					nc.Nodes.Add(nm);
				}
				e.Node.Nodes.Add(nc);
			}
		}
		private TreeNode actionNode(MethodHeader m, clsAction act)
		{
			ActionHeader a = new ActionHeader();
			a.methodHeader = m;
			a.objAct = act;
			TreeNode na = new TreeNode(a.ToString(), (int)enumProjectIcons.Action, (int)enumProjectIcons.Action);
			na.Tag = a;
			m.method.owner = m.OwnerPerformer;
			return na;
		}
		private void tvPrj_MouseDown(object sender, MouseEventArgs e)
		{
			TreeNode nd = tvPrj.GetNodeAt(e.X, e.Y);
			if (nd != null)
				tvPrj.SelectedNode = nd;
		}
		/// <summary>
		/// The commands of the node under the mouse: a new page, a new action of a method, a new
		/// task.
		/// </summary>
		private void tvPrj_Popup(object sender, EventArgs e)
		{
			Menu.MenuItemCollection items = tvPrj.ContextMenu.MenuItems;
			items.Clear();
			TreeNode nd = tvPrj.SelectedNode;
			if (nd == null)
				return;
			if (nd.Parent == null)
				items.Add("New page", new EventHandler(mnuNewPage));
			else if (nd.Tag is clsPageHeader)
			{
				items.Add("Design", new EventHandler(mnuDesign));
				items.Add("Run", new EventHandler(mnuRun));
			}
			else if (nd.Tag is MethodHeader)
				items.Add("New action...", new EventHandler(mnuNewAction));
			else if (nd.Tag is enumProjectIcons)
				items.Add("New task...", new EventHandler(mnuNewTask));
		}
		private clsPageHeader selectedPage()
		{
			for (TreeNode nd = tvPrj.SelectedNode; nd != null; nd = nd.Parent)
			{
				if (nd.Tag is clsPageHeader)
					return (clsPageHeader)nd.Tag;
			}
			return null;
		}
		private void mnuNewProject(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "EP projects (*.eprj)|*.eprj";
			if (clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
			{
				if (File.Exists(dlg.FileName))
					File.Delete(dlg.FileName);
				OpenProject(dlg.FileName);
			}
		}
		private void mnuOpenProject(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "EP projects (*.eprj)|*.eprj";
			if (clsAppGlobals.ShowModule(dlg, this) == DialogResult.OK)
				OpenProject(dlg.FileName);
		}
		private void mnuSaveProject(object sender, EventArgs e)
		{
			if (objPrj != null)
				SaveProject();
		}
		/// <summary>
		/// Makes a distribution of the saved project.
		/// </summary>
		private void mnuSetup(object sender, EventArgs e)
		{
			if (objPrj == null)
				return;
			SaveProject();
			new SetupWizard().CreateSetup(this);
		}
		private void mnuExit(object sender, EventArgs e)
		{
			Close();
		}
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (objPrj != null)
			{
				SaveProject();
				CloseProject();
			}
			clsAppGlobals.NotifyAppClosing();
		}
		#endregion

		#region pages
		/// <summary>
		/// The page of an ID, made from the project when it is not made yet.
		/// </summary>
		public EPForm GetPage(int id)
		{
			EPForm page;
			if (pages.TryGetValue(id, out page) && !page.IsDisposed)
				return page;
			page = objPrj == null ? null : objPrj.LoadPage(id);
			if (page != null)
			{
				pages[id] = page;
				page.FormClosing += new FormClosingEventHandler(page_FormClosing);
				// a page made from its data waits in the load buffer; taken out, its performers take
				// their loaded values (they find the page and each other among the pages by now)
				if (clsAppGlobals.pageLoadBuffer.RemovePage(id))
				{
					((IPerformer)page).OnDeserialize();
					page.OnDeserialize2();
				}
			}
			return page;
		}
		/// <summary>
		/// The page whose window, or a window on it, has the handle.
		/// </summary>
		internal static EPForm FindPageByHandle(IntPtr hWnd)
		{
			Control c = Control.FromChildHandle(hWnd);
			return c == null ? null : c.FindForm() as EPForm;
		}
		private void page_FormClosing(object sender, FormClosingEventArgs e)
		{
			// the page has left design mode by now
			if (!clsAppGlobals.RunMode && objPrj != null)
				objPrj.SavePage((EPForm)sender);
		}
		private void mnuNewPage(object sender, EventArgs e)
		{
			if (objPrj == null)
				return;
			int id = objPrj.NewPage("Page" + (objPrj.GetPages().Count + 1).ToString());
			loadTree();
			DesignPage(id);
		}
		private void mnuDesign(object sender, EventArgs e)
		{
			clsPageHeader h = selectedPage();
			if (h != null)
				DesignPage(h.pageID);
		}
		private void mnuRun(object sender, EventArgs e)
		{
			clsPageHeader h = selectedPage();
			if (h != null)
				RunPage(h.pageID);
		}
		/// <summary>
		/// Shows a page in the designer, with the toolbox and the property window; pages running
		/// are closed first.
		/// </summary>
		public EPForm DesignPage(int id)
		{
			setRunMode(false);
			EPForm page = GetPage(id);
			if (!page.InDesignMode())
				page.EnterDesignMode(null, new clsFormGrid());
			clsAppGlobals.frmActive = page;
			clsAppGlobals.ShowNonModule(page);
			page.OnShow();
			clsEPDesignTools.showToolbox(this, EventArgs.Empty);
			clsEPDesignTools.setPropertyWindow(page, true);
			clsEPDesignTools.showPropertyWindow();
			return page;
		}
		/// <summary>
		/// Saves the pages being designed and shows the page running.
		/// </summary>
		public EPForm RunPage(int id)
		{
			setRunMode(true);
			EPForm page = GetPage(id);
			clsAppGlobals.ShowNonModule(page);
			page.OnShow();
			return page;
		}
		/// <summary>
		/// Between design and run the pages made so far are closed (pages being designed are saved
		/// as they close), so each mode makes its pages anew from the project.
		/// </summary>
		private void setRunMode(bool bRun)
		{
			if (clsAppGlobals.RunMode == bRun)
				return;
			List<EPForm> lst = new List<EPForm>(pages.Values);
			foreach (EPForm page in lst)
			{
				if (!page.IsDisposed)
					page.Close();
			}
			pages.Clear();
			clsEPDesignTools.closeToolbox();
			if (clsEPDesignTools.frmProperty != null && !clsEPDesignTools.frmProperty.IsDisposed)
				clsEPDesignTools.frmProperty.Hide();
			clsAppGlobals.RunMode = bRun;
			clsAppGlobals.NotifyDesignRunChange();
		}
		/// <summary>
		/// The pages shown when the screen saver started.
		/// </summary>
		private List<int> pagesBeforeSaver = new List<int>();
		/// <summary>
		/// The screen saver starts: the pages shown are closed (bCloseAll) or hidden. A page that
		/// holds a performer of the whole application (such as the screen saver) is only hidden:
		/// closing it would end that performer.
		/// </summary>
		private void setupScreenSaver(bool bCloseAll)
		{
			pagesBeforeSaver.Clear();
			foreach (EPForm page in new List<EPForm>(pages.Values))
			{
				if (page.IsDisposed || !page.Visible)
					continue;
				pagesBeforeSaver.Add(((Iepid)page).ID);
				bool bApp = page.Children != null && Array.Exists(page.Children, p => p is IForAppOnly);
				if (bCloseAll && !bApp)
					page.Close();
				else
					page.Hide();
			}
		}
		/// <summary>
		/// The screen saver ends: the pages it opened are closed and the pages shown before are
		/// shown again.
		/// </summary>
		private void exitScreenSaver()
		{
			foreach (KeyValuePair<int, EPForm> kv in new List<KeyValuePair<int, EPForm>>(pages))
			{
				if (!kv.Value.IsDisposed && kv.Value.Visible && !pagesBeforeSaver.Contains(kv.Key))
					kv.Value.Close();
			}
			foreach (int id in pagesBeforeSaver)
				clsAppGlobals.ShowNonModule(GetPage(id));
			pagesBeforeSaver.Clear();
		}
		private void mnuProperties(object sender, EventArgs e)
		{
			clsEPDesignTools.setPropertyWindow(clsAppGlobals.CurrentObject == null ? clsAppGlobals.frmActive : clsAppGlobals.CurrentObject, true);
			clsEPDesignTools.showPropertyWindow();
		}
		/// <summary>
		/// Opens the map of the whole application.
		/// </summary>
		private void mnuMap(object sender, EventArgs e)
		{
			if (objPrj == null)
				return;
			if (objMap == null || objMap.IsDisposed)
			{
				objMap = new frmMap();
				objMap.RestoreSize(-1);
				clsAppGlobals.ShowNonModule(objMap);
				objMap.loadData();
			}
			else
				clsAppGlobals.ShowNonModule(objMap);
		}
		/// <summary>
		/// "Zoom" on a map object: the map of its page, kept in pageMaps until it closes.
		/// </summary>
		public void ShowPageMap(object sender, EventArgs e)
		{
			MenuItemObject mi = sender as MenuItemObject;
			MapObject obj = mi == null ? null : mi.data as MapObject;
			if (obj == null)
				return;
			int slot = -1;
			if (pageMaps != null)
			{
				for (int i = pageMaps.Length - 1; i >= 0; i--)
				{
					if (pageMaps[i] != null && !pageMaps[i].IsDisposed && pageMaps[i].MapPageID == obj.PageID)
					{
						clsAppGlobals.ShowNonModule(pageMaps[i]);
						return;
					}
					if (pageMaps[i] == null || pageMaps[i].IsDisposed)
						slot = i;
				}
			}
			if (slot < 0)
			{
				slot = pageMaps == null ? 0 : pageMaps.Length;
				frmMapPage[] a = new frmMapPage[slot + 1];
				if (pageMaps != null)
					pageMaps.CopyTo(a, 0);
				pageMaps = a;
			}
			frmMapPage map = new frmMapPage();
			map.RestoreSize(obj.PageID);
			map.Closing += new System.ComponentModel.CancelEventHandler(map_Closing);
			pageMaps[slot] = map;
			// loaded once shown: showing scales the controls there are to the window's font
			clsAppGlobals.ShowNonModule(map);
			map.loadData();
		}
		#endregion

		#region hooks of the core
		private void showInfo(object sender, string sInfo, string sMsgUser)
		{
			sbInfo.Text = sMsgUser;
			Console.Error.WriteLine(sInfo);
		}
		/// <summary>
		/// A performer by its page and its ID on the page (0: the page itself).
		/// </summary>
		public IPerformer FindPerformer(int PageID, int ctrlID, bool bCreate, bool bShow)
		{
			EPForm page;
			if (bCreate)
				page = GetPage(PageID);
			else if (!pages.TryGetValue(PageID, out page) || page.IsDisposed)
				return null;
			if (page == null)
				return null;
			if (bShow)
				clsAppGlobals.ShowNonModule(page);
			return page.FindComponentByID(ctrlID);
		}
		public static void ParsePerformerID(IPerformer p, out int PageID, out int ctrlID)
		{
			if (p is EPForm)
			{
				PageID = p.ID;
				ctrlID = 0;
			}
			else
			{
				PageID = p == null ? 0 : p.ParentID;
				ctrlID = p == null ? 0 : p.ID;
			}
		}
		/// <summary>
		/// The task of an ID, or with IsAction a task of the one action of that ID.
		/// </summary>
		public clsTask LoadEventHandler(bool IsAction, int ID)
		{
			if (objPrj == null)
				return null;
			if (!IsAction)
				return objPrj.FillTask(ID);
			clsAction act = objPrj.GetAction(ID);
			if (act == null)
				return null;
			clsTask task = new clsTask();
			task.sTaskName = act.sName;
			task.objActions = new clsAction[] { act };
			return task;
		}
		/// <summary>
		/// Runs the actions of a task in order, and each task it holds in its place.
		/// </summary>
		public void ExecuteTask(clsTask task, object sender, EPSTDEventArgs e, int nEventID)
		{
			if (task == null || task.objActions == null)
				return;
			foreach (clsAction act in task.objActions)
			{
				if (act == null)
					continue;
				if (act.nMethodID == -100)
					ExecuteTask(act.objTask, sender, e, nEventID);
				else
				{
					IPerformer p = FindPerformer(act.nPageID, act.nPerformerID, true, false);
					if (p != null)
						p.DO(act, sender, e);
				}
			}
		}
		/// <summary>
		/// The property window's event list asks for the handler of an event: the chosen action or
		/// task, or a new task of the chosen ones.
		/// </summary>
		private bool selectEventHandler(IPerformer p, IEvent ev)
		{
			clsPerformerActions item = pickActions(null, p.InstanceName + "." + p.getEventNameByID(ev.ID));
			if (item == null)
				return false;
			ev.getBaseEvent().setTask(LoadEventHandler(!item.bIsTask, item.ActionID));
			p.Changed = true;
			return true;
		}
		/// <summary>
		/// The action or task the user picks; several picks become a new task of the given name.
		/// </summary>
		private clsPerformerActions pickActions(Form caller, string taskName)
		{
			clsPerformerActions[] items = GetActions(caller);
			if (items == null || items.Length == 0)
				return null;
			if (items.Length == 1)
				return items[0];
			clsPerformerActions task = new clsPerformerActions();
			task.ActionID = objPrj.NewTask(taskName, items);
			// the tree keeps its place; the task joins the Tasks node
			foreach (TreeNode nd in tvPrj.Nodes[0].Nodes)
			{
				if (nd.Tag is enumProjectIcons)
					nd.Nodes.Add(new TreeNode(taskName, (int)enumProjectIcons.Task, (int)enumProjectIcons.Task));
			}
			return task;
		}
		/// <summary>
		/// An actions parameter or property asks for its action or task.
		/// </summary>
		private bool requestActions(Form owner, clsPropActionsDesc prop, ref object retValue)
		{
			clsPerformerActions item = objPrj == null ? null : pickActions(owner, "Task" + (objPrj.GetTasks().Count + 1).ToString());
			if (item == null)
				return false;
			retValue = item;
			return true;
		}
		/// <summary>
		/// The pages of the project, each named by its page ID.
		/// </summary>
		private clsPerformer[] getProjectPages(Form caller)
		{
			List<clsPerformer> lst = new List<clsPerformer>();
			foreach (object[] r in objPrj == null ? new List<object[]>() : objPrj.GetPages())
			{
				clsPerformer p = new clsPerformer();
				p.PageID = Convert.ToInt32(r[0]);
				lst.Add(p);
			}
			return lst.ToArray();
		}
		/// <summary>
		/// The user picks actions and tasks of the project.
		/// </summary>
		public clsPerformerActions[] GetActions(Form caller)
		{
			if (objPrj == null)
				return null;
			dlgActions dlg = new dlgActions();
			dlg.LoadData(objPrj);
			if (clsAppGlobals.ShowModule(dlg, caller) != DialogResult.OK)
				return null;
			return dlg.Selected;
		}
		/// <summary>
		/// The user sets the parameters of an action; null when cancelled.
		/// </summary>
		public clsAction GetAction(Form caller, clsAction action)
		{
			IPerformer p = FindPerformer(action.nPageID, action.nPerformerID, true, false);
			clsMethod m = null;
			for (int i = 0; p != null && i < p.getMethodCount(); i++)
			{
				if (p.getMethod(i).Index == action.nMethodID)
					m = p.getMethod(i);
			}
			if (m == null)
				return null;
			DialogResult r = p.SetActionParameters(m, action);
			// Retry or None: the performer has no editor of its own for the method
			if (r == DialogResult.Retry || r == DialogResult.None)
			{
				dlgAction dlg = new dlgAction();
				dlg.LoadData(p, m, action);
				r = clsAppGlobals.ShowModule(dlg, caller);
			}
			return r == DialogResult.OK ? action : null;
		}
		private void mnuNewAction(object sender, EventArgs e)
		{
			MethodHeader m = tvPrj.SelectedNode.Tag as MethodHeader;
			clsAction act = new clsAction();
			act.nPageID = m.objControl.objPageHeader.pageID;
			act.nPerformerID = m.objControl.ControlID;
			act.nMethodID = m.method.Index;
			act.sName = m.objControl.sName + "." + m.sName;
			if (GetAction(this, act) != null)
			{
				objPrj.SaveAction(act);
				tvPrj.SelectedNode.Nodes.Add(actionNode(m, act));
				tvPrj.SelectedNode.Expand();
			}
		}
		private void mnuNewTask(object sender, EventArgs e)
		{
			clsPerformerActions[] items = GetActions(this);
			if (items != null && items.Length > 0)
			{
				objPrj.NewTask("Task" + (objPrj.GetTasks().Count + 1).ToString(), items);
				loadTree();
			}
		}
		private void mnuLibrary(object sender, EventArgs e)
		{
			clsAppGlobals.ShowNonModule(new frmLibrary());
		}
		/// <summary>
		/// A library item dropped on a page being designed: copies of its performers.
		/// </summary>
		private void createObjectsFromLib(clsEPFormDesigner designer, LibItemData data, int x, int y)
		{
			designer.PasteControls(data.Performers);
		}
		/// <summary>
		/// The performers copied last (Ctrl+C on a page being designed), pasted by Ctrl+V on the
		/// page being designed.
		/// </summary>
		private PerformerSaver copied = null;
		private void doCopy(object sender, EventArgs e)
		{
			EPForm page = clsAppGlobals.frmActive;
			IPerformer[] ps = page == null || page.designer == null ? null : frmLibrary.SelectedPerformers(page);
			if (ps != null && ps.Length > 0)
				copied = new PerformerSaver(ps);
		}
		private void doPaste(object sender, EventArgs e)
		{
			EPForm page = clsAppGlobals.frmActive;
			if (copied != null && page != null && page.designer != null)
				page.designer.PasteControls(copied);
		}
		/// <summary>
		/// The context menu of a page being designed also holds the program's commands on it.
		/// </summary>
		private void addPageMenus(ContextMenu menu)
		{
			menu.MenuItems.Add("&Toolbox", new EventHandler(clsEPDesignTools.showToolbox));
			menu.MenuItems.Add("&Paste", new EventHandler(doPaste)).Enabled = copied != null;
		}
		/// <summary>
		/// A performer deleted from a page: its actions, and those of the performers inside it,
		/// leave the project and its tasks.
		/// </summary>
		private void deleteComponent(EPForm page, IPerformer p)
		{
			if (objPrj == null)
				return;
			List<IPerformer> lst = new List<IPerformer>();
			lst.Add(p);
			if (p is Control)
				clsPropPerformerDesc.AddPerformers((Control)p, lst);
			foreach (IPerformer x in lst)
				objPrj.DeleteActions(((Iepid)page).ID, x.ID);
		}
		/// <summary>
		/// The non-UI window of a page shows: those of the other pages being designed are hidden.
		/// </summary>
		private void hideAllNonUIWindow(EPForm page)
		{
			foreach (EPForm p in pages.Values)
			{
				if (p != page && !p.IsDisposed && p.designer != null && p.designer.frmNonUIComponents != null)
					p.designer.frmNonUIComponents.Hide();
			}
		}
		/// <summary>
		/// The performer assemblies of the toolbox, kept from run to run.
		/// </summary>
		private static void saveAssemblies(clsTypeAssembly[] objAssemblies)
		{
			EPAppReg reg = new EPAppReg("Toolbox");
			reg.SetRegValue("Count", objAssemblies.Length);
			for (int i = 0; i < objAssemblies.Length; i++)
				reg.SetRegValue("File" + i.ToString(), objAssemblies[i].FileName);
		}
		private static void loadAssemblies()
		{
			EPAppReg reg = new EPAppReg("Toolbox");
			clsTypes types = FRMToolbox.Types;
			for (int i = 0; i < reg.GetRegValueInt("Count"); i++)
			{
				string f = reg.GetRegValueString("File" + i.ToString());
				try
				{
					if (File.Exists(f))
						types.AddAssembly(System.Reflection.Assembly.LoadFrom(f));
				}
				catch (Exception ex)
				{
					clsAppGlobals.NotifyException(null, ex);
				}
			}
		}
		#endregion
	}
}
