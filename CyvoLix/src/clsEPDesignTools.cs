/*
 * Serves as a static hub for the designer's toolbox and property windows. It tracks whether each
 * window is visible, hides and restores them around app minimize and around state snapshots, and
 * fills the property window with performers. The property window can hold one performer, a list,
 * or a form's current selection. A multi-selection is gathered into a clsPerformerCollect through
 * the beginSetAPcollect, addToAPcollect and finishSetAPcollect calls, in that order. ToolboxOnShow
 * and PropertyOnShow drop disposed forms as a side effect, so most methods check them first.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{

	/// <summary>
	/// Holds the last mouse event and the control that raised it, plus a counter.
	/// </summary>
	public class MouseEvent
	{
		public MouseEventArgs MouseEventData = null;
		public Control Firer = null;
		public uint Sequence = 0;

		public MouseEvent()
		{
		}

		/// <summary>
		/// After uint.MaxValue (4294967295) the counter goes back to 0 rather than overflowing.
		/// </summary>
		public void Increase()
		{
			if(Sequence == uint.MaxValue)
				Sequence = 0;
			else
				Sequence ++;
		}
			
		/// <summary>
		/// Maps the event's client coordinates of Firer to screen coordinates. For example, a click
		/// at (10,5) on a control whose client origin is at screen (100,200) gives (110,205).
		/// Missing data or any exception gives (0,0).
		/// </summary>
		public System.Drawing.Point ScreenPoint()
		{
			try
			{
				if(Firer != null && MouseEventData != null)
					return Firer.PointToScreen(
						new System.Drawing.Point(
							MouseEventData.X,
							MouseEventData.Y)
						);
			}
			catch
			{
			}

			return new System.Drawing.Point(0, 0);
		}

		/// <summary>
		/// When ScreenPoint falls back to (0,0), the result is the screen origin expressed in
		/// ctrl's client coordinates.
		/// </summary>
		public System.Drawing.Point ClientPoint(System.Windows.Forms.Control ctrl)
		{
			return ctrl.PointToClient(ScreenPoint());
		}

	};


	public class SelectChangeEventArgs : System.EventArgs {
	 
		private IPerformer p;
	 
		public SelectChangeEventArgs(IPerformer p0) {
			p=p0;
		}

		public IPerformer Performer {
			get{
				return p;
			}
			set {
				p=value;
			}
		}
	}

	public class ToolSelectChangeEventArgs : System.EventArgs {
	 
		private clsControlType p;
	 
		public ToolSelectChangeEventArgs(clsControlType p0) {
			p = p0;
		}

		public clsControlType ControlType {
			get {
				return p;
			}
			set {
				p = value;
			}
		}
	}

	public class clsEPDesignTools
	{
		public static FRMToolbox frmToolbox = null;
		public static FRMproperty frmProperty = null;

		public static object objPropertyOwner = null;
		public static bool bDisableCallback = false;

		/// <summary>
		/// Backing delegate for OnNotifyAppMinimize. It is invoked with sender true on minimize and
		/// false on restore, with null args.
		/// </summary>
		private static EventHandler OnAppMinimized = null;
		private static clsPerformerCollect objAPcollect = null;
		/// <summary>
		/// Snapshot taken in OnAppMinimize and read in OnAppRestore to decide which windows come
		/// back.
		/// </summary>
		private static bool bToolBoxOnSHow = false;
		private static bool bPropertyOnShow = false;

		public static NotifyFramework OnRequestQuite = null;
		public static SelectHandler OnSelectHandler = null;
		public static SelectHandler OnDeleteHandler = null;
		public static NotifyFrameworkControlChange OnControlChange = null;
		public static NotifyFramework BeforePageChange = null;
			
		public static event EventHandler OnNotifyAppMinimize
		{
			add { OnAppMinimized += value; }
			remove { OnAppMinimized -= value; }
		}

		public static void removeCollection()
		{
			objAPcollect = null;
		}
			
		/// <summary>
		/// Records each window as None, Show or TopMost, then hides the visible ones. A top-most
		/// window first gets Show, which is then overwritten by TopMost. The global hook runs last
		/// and can add its own state to stt.
		/// </summary>
		public static void GetWindowsStates(DesignWindowsStates stt)
		{
			//------------- property -------------
			stt.Property = enumWinState.None;

			if(PropertyOnShow)
			{
				stt.Property = enumWinState.Show;
			
				if(frmProperty.TopMost)
					stt.Property = enumWinState.TopMost;
				
				frmProperty.Hide();
			}
			
			//------------- toolbox -------------
			stt.ToolBox = enumWinState.None;

			if(ToolboxOnShow)
			{
				stt.ToolBox = enumWinState.Show;
			
				if(frmToolbox.TopMost)
					stt.ToolBox = enumWinState.TopMost;
				
				frmToolbox.Hide();
			}

			if(clsAppGlobals.OnGetWindowsStates != null)
				clsAppGlobals.OnGetWindowsStates(stt);
		}

		/// <summary>
		/// Reverses GetWindowsStates. Each window recorded as Show or TopMost is shown again, and
		/// TopMost is reapplied where it was set. A disposed form only clears its reference. Extra
		/// forms in stt.TopMosts are shown top-most, and null or disposed entries are skipped.
		/// </summary>
		public static void RestoreWindowsStates(DesignWindowsStates stt)
		{
			//------------- property -------------
			if(stt.Property == enumWinState.Show)
			{
				if(frmProperty != null)
				{
					if(frmProperty.IsDisposed)
						frmProperty = null;
					else
						clsAppGlobals.ShowNonModule(frmProperty);
				}
			}
			else if(stt.Property == enumWinState.TopMost)
			{
				if(frmProperty != null)
				{
					if(frmProperty.IsDisposed)
						frmProperty = null;
					else
					{
						clsAppGlobals.ShowNonModule(frmProperty);
						frmProperty.TopMost = true;
					}
				}
			}

			//------------- toolbox -------------
			if(stt.ToolBox == enumWinState.Show)
			{
				if(frmToolbox != null)
				{
					if(frmToolbox.IsDisposed)
						frmToolbox = null;
					else
						clsAppGlobals.ShowNonModule(frmToolbox);
				}
			}
			else if(stt.ToolBox == enumWinState.TopMost)
			{
				if(frmToolbox != null)
				{
					if(frmToolbox.IsDisposed)
						frmToolbox = null;
					else
					{
						clsAppGlobals.ShowNonModule(frmToolbox);
						frmToolbox.TopMost = true;
					}
				}
			}

			if(stt.TopMosts != null)
				for(int i = 0; i < stt.TopMosts.Length; i ++)
				{
					if(stt.TopMosts[i] != null && !stt.TopMosts[i].IsDisposed)
					{
						stt.TopMosts[i].Show();
						stt.TopMosts[i].TopMost = true;
					}
				}
		}

		/// <summary>
		/// Visibility is captured before hiding, because after Hide the Visible flag would read
		/// false and OnAppRestore would bring nothing back.
		/// </summary>
		public static void OnAppMinimize()
		{
			if(OnAppMinimized != null)
				OnAppMinimized(true, null);

			bToolBoxOnSHow = ToolboxOnShow;
			bPropertyOnShow = PropertyOnShow;
				
			if(frmProperty != null)
			{
				if(frmProperty.IsDisposed)
					frmProperty = null;
				else
					frmProperty.Hide();
			}

			if(frmToolbox != null)
			{
				if(frmToolbox.IsDisposed)
					frmToolbox = null;
				else
					frmToolbox.Hide();
			}
		}
			
		/// <summary>
		/// Windows are shown first and listeners are told afterwards, mirroring OnAppMinimize,
		/// which tells listeners first.
		/// </summary>
		public static void OnAppRestore()
		{
			if(bToolBoxOnSHow && frmToolbox != null)
			{
				if(frmToolbox.IsDisposed)
					frmToolbox = null;
				else
					clsAppGlobals.ShowNonModule(frmToolbox);
			}

			if(bPropertyOnShow && frmProperty != null)
			{
				if(frmProperty.IsDisposed)
					frmProperty = null;
				else
					clsAppGlobals.ShowNonModule(frmProperty);
			}

			if(OnAppMinimized != null)
				OnAppMinimized(false, null);
		}
			
		//********************** Toolbox ****************
		public static void showToolbox(Object sender, System.EventArgs e)
		{
			// A toolbox that exists but is hidden is replaced by a new instance rather than
			// reshown.
			if(!ToolboxOnShow)
				frmToolbox = new FRMToolbox();

			if(clsAppGlobals.ShowNonModule(frmToolbox))
				frmToolbox.BringToFront();
		}

		public static void setCallback(ToolSelectChangeEvent eh)
		{
			if(ToolboxOnShow)
				frmToolbox.setOwner(eh);
		}

		/// <summary>
		/// The toolbox is notified before it closes, and the reference is cleared so ToolboxOnShow
		/// reads false afterwards.
		/// </summary>
		public static void closeToolbox()
		{
			if(ToolboxOnShow)
			{
				frmToolbox.notifyClose();
				frmToolbox.Close();
				frmToolbox = null;
			}
		}
			
		//***********************************************************
		public static bool ToolboxOnShow
		{
			get{
				if(frmToolbox == null)
					return false;

				if(frmToolbox.IsDisposed)
				{
					frmToolbox = null;
					return false;
				}

				return frmToolbox.Visible;
			}
		}

		//********************** Property window ****************
		public static void requestRefreshSelection()
		{
			if(PropertyOnShow)
				frmProperty.requestSelectionRefresh();
		}

		/// <summary>
		/// A new window is created only when none is visible and bForecCreate is set. A hidden
		/// existing window is still reset and refilled, and the multi-selection collection is
		/// dropped because resetAll clears the list that held it.
		/// </summary>
		public static void setPropertyWindow(IPerformer[] performers, bool bForecCreate)
		{
			if(!PropertyOnShow)
				if(bForecCreate)
					frmProperty = new FRMproperty();

			if(frmProperty != null)
			{
				objAPcollect = null;
				frmProperty.resetAll();
				
				for(int i = 0; i < performers.Length; i ++)
					frmProperty.addPerformer(performers[i]);
			}
		}

		public static bool IsPerformerIn(IPerformer p)
		{
			if(PropertyOnShow)
				return frmProperty.IsPerformerIn(p);

			return false;
		}

		/// <summary>
		/// While working, the window's bDisablePerformerChange flag is replaced by
		/// bDisableCallback, and the saved value is restored at the end.
		/// </summary>
		public static void setMultipleSelection(EPForm frm)
		{
			if(frm == null)
				return;

			if(frm.designer == null)
				return;

			bool bDisable = frmProperty.bDisablePerformerChange;
			frmProperty.bDisablePerformerChange = bDisableCallback;

			if(frm.designer.hasSelection())
			{
				// With several controls selected, the first one becomes SelectedCurrent, all of
				// them go into the collection, and the collection is shown as one performer.
				if(frm.designer.multipleSelection())
				{
					bool bFirst = true;
					beginSetAPcollect(null);

					for(int i = 0; i < frm.designer.ctrlDesigners.Length; i ++)
						if(frm.designer.ctrlDesigners[i].Selected)
						{
							if(bFirst)
							{
								bFirst = false;
								frm.designer.ctrlDesigners[i].SelectedCurrent = true;
							}
							else
								frm.designer.ctrlDesigners[i].SelectedCurrent = false;

							addToAPcollect(frm.designer.ctrlDesigners[i].performer);
						}

					finishSetAPcollect();
				}
				else
				{
					for(int i = 0; i < frm.designer.ctrlDesigners.Length; i ++)
						if(frm.designer.ctrlDesigners[i].Selected)
						{
							frmProperty.showPerformer(frm.designer.ctrlDesigners[i].performer);
							break;
						}
				}
			}
			else if(frm.Children != null)
			{
				// With no UI selection, a valid non-UI child index shows that child; otherwise
				// showPerformer(0) is called.
				if(frm.designer.nSelectedNonUIChild >= 0 && frm.designer.nSelectedNonUIChild < frm.Children.Length)
					frmProperty.showPerformer(frm.Children[frm.designer.nSelectedNonUIChild]);
				else
					frmProperty.showPerformer(0);
			}
			else
				frmProperty.showPerformer(0);

			frmProperty.bDisablePerformerChange = bDisable;
		}

		public static void setPropertyWindow(EPForm frm, bool bForecCreate)
		{
			if(!PropertyOnShow)
				if(bForecCreate)
					frmProperty = new FRMproperty();

			// If the form is already in the list, nothing is rebuilt, so reselecting the same form
			// keeps the current list.
			if(frmProperty != null && !frmProperty.IsPerformerIn(frm))
			{
				objAPcollect = null;
				frmProperty.resetAll();

				if(frm != null)
				{
					frmProperty.addPerformers(frm);
					setMultipleSelection(frm);

					if(frm.designer != null)
						frm.designer.HookupNonUINameChange(frmProperty.lstProperty);
				}
			}
		}

		/// <summary>
		/// Same flag save and restore as setMultipleSelection, around replacing the list with a
		/// single performer.
		/// </summary>
		public static void setPropertyWindow(IPerformer p, bool bForecCreate)
		{
			if(!PropertyOnShow)
				if(bForecCreate)
					frmProperty = new FRMproperty();

			if(frmProperty != null)
			{
				bool bDisable = frmProperty.bDisablePerformerChange;

				frmProperty.bDisablePerformerChange = bDisableCallback;
				objAPcollect = null;
				frmProperty.resetAll();
				frmProperty.addPerformer(p);
				frmProperty.bDisablePerformerChange = bDisable;
			}
		}

		public static void setCallback(EPSelectChangeEvent eh, EventHandler eh2)
		{
			if(PropertyOnShow)
				frmProperty.setOwner(eh, eh2);
		}

		public static void addPerformer(IPerformer p)
		{
			if(PropertyOnShow)
				frmProperty.addPerformer(p);
		}

		/// <summary>
		/// Takes the collection out of the property list and forgets it, so the next
		/// multi-selection starts fresh.
		/// </summary>
		public static void removeMultiSelection()
		{
			if(objAPcollect != null)
			{
				if(frmProperty != null)
					frmProperty.removePerformer(objAPcollect);
					
				objAPcollect = null;
			}
		}

		public static void removePerformerFromPropertyList(IPerformer p)
		{
			if(frmProperty != null)
				frmProperty.removePerformer(p);
		}

		public static bool showPerformer(IPerformer p)
		{
			if(PropertyOnShow)
			{
				// Any multi-selection is cleared before a single performer is shown.
				removeMultiSelection();
				return frmProperty.showPerformer(p);
			}

			return false;
		}

		public static void showPropertyWindow()
		{
			if(frmProperty != null)
			{
				if(!frmProperty.IsDisposed)
					clsAppGlobals.ShowNonModule(frmProperty);
				else
					frmProperty = null;
			}
		}

		/// <summary>
		/// A disposed window only clears the reference. A live window is reset before it is closed.
		/// </summary>
		public static void closePropertyWindow()
		{
			if(frmProperty == null)
				return;

			if(frmProperty.IsDisposed)
			{
				frmProperty = null;
				return;
			}

			objAPcollect = null;
			frmProperty.resetAll();
			frmProperty.Close();
			frmProperty = null;
		}


		//*************************************************************	
		public static void beginSetAPcollect(IPerformer p)
		{
			if(objAPcollect == null)
				objAPcollect = new clsPerformerCollect();
				
			objAPcollect.clear();

			if(p != null)
				objAPcollect.addPerformer(p);
		}

		public static void addToAPcollect(IPerformer p)
		{
			objAPcollect.addPerformer(p);
		}
							
		/// <summary>
		/// Creates the property window if there is none, then adds the collection as one performer
		/// and selects it.
		/// </summary>
		public static void finishSetAPcollect()
		{
			if(frmProperty == null)
				frmProperty = new FRMproperty();

			if(frmProperty != null)
			{
				frmProperty.addPerformer(objAPcollect);
				frmProperty.showPerformer(objAPcollect);
			}
		}
			
		public static bool PropertyOnShow
		{
			get{
				if(frmProperty == null)
					return false;

				if(frmProperty.IsDisposed)
				{
					frmProperty = null;
					return false;
				}

				return frmProperty.Visible;
			}
		}

		public static void RedrawEvents()
		{
			if(PropertyOnShow)
				frmProperty.RedrawEvents();
		}

		public static void RefreshEvents()
		{
			if(PropertyOnShow)
				frmProperty.RefreshEvents();
		}
			
		//*************************************************************
		public static void PropWinNotOnTop()
		{
			// Top-most is turned off only in design mode, when the windows would otherwise cover
			// the designed forms.
			if(!clsAppGlobals.RunMode)
			{
				if(PropertyOnShow)
					frmProperty.TopMost = false;

				if(ToolboxOnShow)
					frmToolbox.TopMost = false;
			}
		}
	}
}
