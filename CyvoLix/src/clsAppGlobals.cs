using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// What the whole program shares: the mode, the text of the current language, and the hooks
	/// through which the host program finds pages, performers and tasks.
	/// </summary>
	public class clsAppGlobals
	{
		public static clsUIText objUIText = new clsUIText();
		/// <summary>
		/// True while pages run; false in the designer.
		/// </summary>
		public static bool RunMode = false;
		/// <summary>
		/// Gives the task (or, with IsAction, the single action) of an ID.
		/// </summary>
		public static fnLoadEventHandler OnLoadEventHandler = null;
		public static fnFindPerformer RequestFindPerformer = null;
		public static fnFindPerformerID ParsePerformerID = null;
		/// <summary>
		/// Where NotifyException reports; without it the error is shown in a message box.
		/// </summary>
		public static NotifyInfo OnNotifyInfo = null;
		/// <summary>
		/// True when the program only plays pages (no designer at all).
		/// </summary>
		public static bool bRunOnly = false;
		/// <summary>
		/// The page being designed, and its performer that was last selected.
		/// </summary>
		public static EPForm frmActive = null;
		public static IPerformer CurrentObject = null;
		/// <summary>
		/// Creates a performer from the indexes of its assembly and type in the toolbox.
		/// </summary>
		public static IPerformerFactory PerformerFactory = null;
		public static clsPageLoadBuffer pageLoadBuffer = new clsPageLoadBuffer();
		/// <summary>
		/// The last mouse event of any page, so pages can follow a drag that began on another one.
		/// </summary>
		public static MouseEvent MouseEventObject = new MouseEvent();
		/// <summary>
		/// Tells whether the current user may use a page; without it every page is permitted.
		/// </summary>
		public static NotifyFramework CheckPagePermission = null;
		public static NotifyFramework onPerformerNameChange = null;
		public static fnPageWork OnHideAllNonUIWindow = null;
		public static fnPageWork OnPageActivate = null;
		public static fnPageWork OnPageShow = null;
		public static fnPageWork OnHidePage = null;
		public static fnOnEPFormResize OnEPFormResize = null;
		public static fnNotifyFramework BeforeDeleteChild = null;
		public static fnNotifyFramework OnDeleteComponent = null;
		public static fnCreateObjectsFromLib OnCreateObjectsFromLib = null;
		public static fnAddPageMenus OnAddPageMenus = null;
		public static fnGetWindowsStates OnGetWindowsStates = null;
		public static fnFindPageByHandle FindPageByHandle = null;
		/// <summary>
		/// The host's editor of a UI text table, opened from a clsUIMenuitem.
		/// </summary>
		public static fnTranslate OnTranslate = null;
		public static fnGetPageByID GetPageByID = null;
		/// <summary>
		/// The host's pickers of a page and of a performer for the property editors; without them
		/// the editors offer the open pages and the performers of the owner's page.
		/// </summary>
		public static fnRequestPage OnRequestPage = null;
		public static fnRequestPerformer OnRequestPerformer = null;
		/// <summary>
		/// The host's picker of an action or a task of the project, and its pages (each named by
		/// its page ID) that a performer property of a page type offers.
		/// </summary>
		public static fnRequestActions OnRequestActions = null;
		public static fnGetPerformers GetProjectPages = null;
		public static fnBoolNotify SetupScreenSaver = null;
		public static fnSimpleNotify ExitScreenSaver = null;
		/// <summary>
		/// F2 on a page of a run-only program: let the user shift the schedule.
		/// </summary>
		public static EventHandler OnSetDeltaSchedule = null;
		public static EventHandler DoCopy = null;
		public static EventHandler DoPaste = null;
		public static event EventHandler OnDesignRunChange;
		public static event EventHandler OnAppClosing;

		/// <summary>
		/// The performers whose devices are watched (DeviceMonitor set); each tells its device's
		/// health through HealthInfo.
		/// </summary>
		public static System.Collections.Generic.List<IHealthMonitor> DeviceMonitors = new System.Collections.Generic.List<IHealthMonitor>();
		public static void RegisterDeviceMonitor(IHealthMonitor m)
		{
			if (!DeviceMonitors.Contains(m))
				DeviceMonitors.Add(m);
		}
		public static void UnregisterDeviceMonitor(IHealthMonitor m)
		{
			DeviceMonitors.Remove(m);
		}

		public static void NotifyException(object sender, Exception e)
		{
			string s = Utils.ExceptionString(e);
			if (OnNotifyInfo != null)
				OnNotifyInfo(sender, s, e.Message);
			else
				MsgBox(null, s, sender == null ? "Error" : sender.GetType().Name, MessageBoxButtons.OK);
		}
		/// <summary>
		/// IDs of the pages now shown as dialogs by ShowModule.
		/// </summary>
		static System.Collections.Generic.List<int> dialogIDs = new System.Collections.Generic.List<int>();

		public static bool HasDialog(int pageID)
		{
			return dialogIDs.Contains(pageID);
		}
		public static DialogResult ShowModule(Form dlg, IWin32Window owner)
		{
			Iepid page = dlg as Iepid;
			int id = page == null ? 0 : page.ID;
			if (page != null)
				dialogIDs.Add(id);
			try
			{
				if (owner == null && Form.ActiveForm != dlg)
					owner = Form.ActiveForm;
				return owner == null ? dlg.ShowDialog() : dlg.ShowDialog(owner);
			}
			finally
			{
				if (page != null)
					dialogIDs.Remove(id);
			}
		}
		public static DialogResult ShowModule(CommonDialog dlg, IWin32Window owner)
		{
			if (owner == null)
				owner = Form.ActiveForm;
			return owner == null ? dlg.ShowDialog() : dlg.ShowDialog(owner);
		}
		/// <summary>
		/// Shows frm non-modal, restoring it if minimized; false if it is disposed or could not be shown.
		/// </summary>
		public static bool ShowNonModule(Form frm)
		{
			if (frm == null || frm.IsDisposed)
				return false;
			try
			{
				frm.Show();
				if (frm.WindowState == FormWindowState.Minimized)
					frm.WindowState = FormWindowState.Normal;
			}
			catch (Exception e)
			{
				NotifyException(frm, e);
				return false;
			}
			return frm.Visible;
		}
		/// <summary>
		/// Records the key that ended a run-only program, as the code the process exits with.
		/// </summary>
		public static void PushExitCode(int code)
		{
			if (bRunOnly)
				Environment.ExitCode = code;
		}
		public static void NotifyDesignRunChange()
		{
			if (OnDesignRunChange != null)
				OnDesignRunChange(null, EventArgs.Empty);
		}
		public static void NotifyAppClosing()
		{
			if (OnAppClosing != null)
				OnAppClosing(null, EventArgs.Empty);
		}
		/// <summary>
		/// The context menu of a performer in the designer: its properties, and the editing of its
		/// texts. Items are added to menu, or to a new menu when it is null.
		/// </summary>
		public static ContextMenu CreateComponentMenu(ContextMenu menu, IUIText[] texts, IPerformer performer, EPForm page)
		{
			if (menu == null)
				menu = new ContextMenu();
			if (performer != null)
			{
				MenuItem item = new MenuItem(objUIText.GetText(ep.objMsg, 31));
				item.Click += delegate(object sender, EventArgs e)
				{
					clsEPDesignTools.setPropertyWindow(performer, true);
					clsEPDesignTools.showPropertyWindow();
				};
				menu.MenuItems.Add(item);
			}
			if (texts != null && texts.Length > 0 && !objUIText.ReadOnly)
			{
				ContextMenu ui = objUIText.CreateUIMenu(texts, page);
				if (menu.MenuItems.Count > 0 && ui.MenuItems.Count > 0)
					menu.MenuItems.Add("-");
				MenuItem[] items = new MenuItem[ui.MenuItems.Count];
				ui.MenuItems.CopyTo(items, 0);
				ui.MenuItems.Clear();
				menu.MenuItems.AddRange(items);
			}
			return menu;
		}
		public static DialogResult MsgBox(string msg)
		{
			return MsgBox(null, msg, "", MessageBoxButtons.OK);
		}
		public static DialogResult MsgBox(IWin32Window owner, string msg, string title, MessageBoxButtons buttons)
		{
			return MessageBox.Show(owner, msg, title, buttons);
		}
	}
}
