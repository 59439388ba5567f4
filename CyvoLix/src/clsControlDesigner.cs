using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The designer of a performer control on a page or in a container performer. It plugs its
	/// handlers into the performer's mouse and key events (IDs 0 to 4: mouse down, move, up, key
	/// down, up): a click selects the performer (with Ctrl or Shift, adds it to the selection), a
	/// drag moves the selected performers of its container, the right button opens its menu.
	/// frmSelector shows the selection and its handles resize.
	/// </summary>
	public class clsControlDesigner : clsEPDesigner
	{
		/// <summary>
		/// The designer of the container (page or container performer) this performer lies in.
		/// </summary>
		public clsEPDesigner ParentDesigner = null;
		public frmCtrlSelect frmSelector = null;

		private bool bSelected = false;
		private bool bSelectedCurrent = false;
		private bool bMouseDown = false;
		private Point ptDown;
		private EPSTDEvent hMouseDown;
		private EPSTDEvent hMouseMove;
		private EPSTDEvent hMouseUp;
		private EPSTDEvent hKeyDown;
		private EPSTDEvent hKeyUp;
		private Control hookedCtrl = null;
		private bool bDirectMouse = false;

		public clsControlDesigner()
		{
			hMouseDown = new EPSTDEvent(designMouseDown);
			hMouseMove = new EPSTDEvent(designMouseMove);
			hMouseUp = new EPSTDEvent(designMouseUp);
			hKeyDown = new EPSTDEvent(designKeyDown);
			hKeyUp = new EPSTDEvent(designKeyUp);
		}
		/// <summary>
		/// The performer's control.
		/// </summary>
		public Control ctrl
		{
			get { return performer as Control; }
		}
		public bool Selected
		{
			get { return bSelected; }
			set
			{
				bSelected = value;
				if (value)
					ShowSelection();
				else
					hideSelection();
			}
		}
		/// <summary>
		/// The selected performer that the others follow when moved or resized.
		/// </summary>
		public bool SelectedCurrent
		{
			get { return bSelectedCurrent; }
			set
			{
				bSelectedCurrent = value;
				if (frmSelector != null && !frmSelector.IsDisposed && frmSelector.Visible)
					frmSelector.Invalidate();
			}
		}
		public void SetSelection()
		{
			Selected = true;
		}
		/// <summary>
		/// Unselects this performer and everything inside it.
		/// </summary>
		public void ClearSelection()
		{
			bSelectedCurrent = false;
			Selected = false;
			clearControlSelection();
		}
		public void SetSelectCurrent()
		{
			SelectedCurrent = true;
		}
		public void ClearSelectCurrent()
		{
			SelectedCurrent = false;
			clearSelectedCurrent();
		}
		/// <summary>
		/// Shows the selection marks at the performer's present bounds.
		/// </summary>
		public void ShowSelection()
		{
			Control c = ctrl;
			if (c == null || c.Parent == null || c.IsDisposed)
				return;
			if (frmSelector == null || frmSelector.IsDisposed)
				frmSelector = new frmCtrlSelect(this);
			frmSelector.Place();
		}
		private void hideSelection()
		{
			if (frmSelector != null && !frmSelector.IsDisposed && frmSelector.Visible)
				frmSelector.Hide();
		}
		/// <summary>
		/// Designs a performer control lying in the container of parent, with designers for the
		/// performers inside it when it is a container.
		/// </summary>
		public void SetDesigner(clsEPDesigner parent, Control c)
		{
			ParentDesigner = parent;
			performer = c as IPerformer;
			ForLibrary = parent != null && parent.ForLibrary;
			if (performer == null)
				return;
			bDirectMouse = !plug(0, hMouseDown, true);
			if (bDirectMouse)
			{
				c.MouseDown += new MouseEventHandler(ctrl_MouseDown);
				c.MouseMove += new MouseEventHandler(ctrl_MouseMove);
				c.MouseUp += new MouseEventHandler(ctrl_MouseUp);
			}
			else
			{
				plug(1, hMouseMove, true);
				plug(2, hMouseUp, true);
			}
			plug(3, hKeyDown, true);
			plug(4, hKeyUp, true);
			hookedCtrl = c;
			c.LocationChanged += new EventHandler(ctrl_BoundsChanged);
			c.SizeChanged += new EventHandler(ctrl_BoundsChanged);
			if (IsContainer())
			{
				int n = 0;
				for (int i = 0; i < c.Controls.Count; i++)
				{
					if (c.Controls[i] is IPerformer)
						n++;
				}
				ctrlDesigners = new clsControlDesigner[n];
				n = 0;
				for (int i = 0; i < c.Controls.Count; i++)
				{
					if (c.Controls[i] is IPerformer)
					{
						ctrlDesigners[n] = new clsControlDesigner();
						ctrlDesigners[n].SetDesigner(this, c.Controls[i]);
						n++;
					}
				}
			}
		}
		/// <summary>
		/// Plugs (or unplugs) a handler into the performer's event of an ID; false when the
		/// performer has no such event, or when it is not the mouse or key event expected there.
		/// </summary>
		private bool plug(int id, EPSTDEvent h, bool bPlug)
		{
			if (performer == null)
				return false;
			IEvent ev = null;
			try
			{
				ev = performer.getEventByID(id);
			}
			catch
			{
			}
			if (ev == null)
				return false;
			if (id <= 2 ? !(ev.getArgs() is EPMouseEventArgs) : !(ev.getArgs() is EPKeyEventArgs))
				return false;
			IEventPlug p = ev.getBaseEvent();
			if (p == null)
				return false;
			if (bPlug)
				p.Plug(h);
			else
				p.Unplug(h);
			return true;
		}
		/// <summary>
		/// Takes the designer off the performer and the performers inside it.
		/// </summary>
		public void removeDesigner()
		{
			if (ctrlDesigners != null)
			{
				for (int i = 0; i < ctrlDesigners.Length; i++)
				{
					if (ctrlDesigners[i] != null)
						ctrlDesigners[i].removeDesigner();
				}
				ctrlDesigners = null;
			}
			if (performer != null)
			{
				if (!bDirectMouse)
				{
					plug(0, hMouseDown, false);
					plug(1, hMouseMove, false);
					plug(2, hMouseUp, false);
				}
				plug(3, hKeyDown, false);
				plug(4, hKeyUp, false);
			}
			if (hookedCtrl != null)
			{
				if (bDirectMouse)
				{
					hookedCtrl.MouseDown -= new MouseEventHandler(ctrl_MouseDown);
					hookedCtrl.MouseMove -= new MouseEventHandler(ctrl_MouseMove);
					hookedCtrl.MouseUp -= new MouseEventHandler(ctrl_MouseUp);
				}
				hookedCtrl.LocationChanged -= new EventHandler(ctrl_BoundsChanged);
				hookedCtrl.SizeChanged -= new EventHandler(ctrl_BoundsChanged);
				hookedCtrl = null;
			}
			bSelected = false;
			bSelectedCurrent = false;
			if (frmSelector != null)
			{
				if (!frmSelector.IsDisposed)
				{
					frmSelector.CancelBox();
					frmSelector.Close();
					frmSelector.Dispose();
				}
				frmSelector = null;
			}
		}
		/// <summary>
		/// Drops a move or resize under way, here and inside.
		/// </summary>
		public void CancelMove()
		{
			bMouseDown = false;
			if (frmSelector != null && !frmSelector.IsDisposed)
			{
				frmSelector.CancelBox();
				if (ParentDesigner != null)
					ParentDesigner.clearMove(frmSelector.frmbox);
			}
			if (ctrlDesigners != null)
			{
				for (int i = 0; i < ctrlDesigners.Length; i++)
				{
					if (ctrlDesigners[i] != null)
						ctrlDesigners[i].CancelMove();
				}
			}
		}
		private void ctrl_BoundsChanged(object sender, EventArgs e)
		{
			IEPDesign ds = sender as IEPDesign;
			if (ds != null)
				ds.OnMoveSize();
			if (!bSelected || frmSelector == null || frmSelector.IsDisposed)
				return;
			// While an outline is out, the marks wait for the end of the move or resize.
			if (frmSelector.frmbox != null && !frmSelector.frmbox.IsDisposed && frmSelector.frmbox.Visible)
				return;
			ShowSelection();
		}
		/// <summary>
		/// Gives the performer new bounds, in its container's client coordinates, through its
		/// Left, Top, Width and Height properties (1 to 4); snapped to the page grid when asked.
		/// </summary>
		public void ApplyBounds(int x, int y, int w, int h, bool bSnap)
		{
			Control c = ctrl;
			if (c == null || performer == null)
				return;
			EPForm page = OwnerPage;
			if (bSnap && page != null && page.designer != null && page.designer.objFormGrid != null && page.designer.objFormGrid.bSnapToGrid && page.designer.objFormGrid.btGridSize > 0)
			{
				x = page.designer.snapToGrid(x);
				y = page.designer.snapToGrid(y);
			}
			int[] v = new int[] { x, y, w, h };
			int[] now = new int[] { c.Left, c.Top, c.Width, c.Height };
			for (int i = 0; i < 4; i++)
			{
				if (v[i] != now[i])
				{
					try
					{
						performer.setProperty(i + 1, null, v[i]);
					}
					catch (Exception ex)
					{
						clsAppGlobals.NotifyException(this, ex);
					}
				}
			}
			// A performer whose properties 1 to 4 do not place it is placed directly.
			if (c.Left != x || c.Top != y || c.Width != w || c.Height != h)
				c.SetBounds(x, y, w, h);
		}
		/// <summary>
		/// After a move or resize: the performer and its page are changed, and the property window
		/// shows the new values.
		/// </summary>
		public void AfterChange()
		{
			if (performer != null)
				performer.Changed = true;
			EPForm page = OwnerPage;
			if (page != null)
			{
				((IPerformer)page).Changed = true;
				page.bDirty = true;
			}
			if (clsEPDesignTools.PropertyOnShow)
				clsEPDesignTools.frmProperty.ForceRefresh();
		}
		/// <summary>
		/// A change of the selection in this container is shown in the property window; without
		/// a selection here the container above shows its own.
		/// </summary>
		public override void OnSelectionChange()
		{
			if (hasSelection())
			{
				if (ForLibrary)
					ShowPropertiesSelectedControlsLib();
				else
					ShowPropertiesSelectedControls();
			}
			else if (ParentDesigner != null)
				ParentDesigner.OnSelectionChange();
		}
		#region mouse
		private void ctrl_MouseDown(object sender, MouseEventArgs e)
		{
			designMouseDown(sender, mouseArgs(e));
		}
		private void ctrl_MouseMove(object sender, MouseEventArgs e)
		{
			designMouseMove(sender, mouseArgs(e));
		}
		private void ctrl_MouseUp(object sender, MouseEventArgs e)
		{
			designMouseUp(sender, mouseArgs(e));
		}
		private static EPMouseEventArgs mouseArgs(MouseEventArgs e)
		{
			EPMouseEventArgs a = new EPMouseEventArgs();
			a.setParameter(0, e.Button);
			a.setParameter(1, e.X);
			a.setParameter(2, e.Y);
			a.e = e;
			return a;
		}
		private static MouseButtons buttonOf(EPSTDEventArgs e)
		{
			EPMouseEventArgs m = e as EPMouseEventArgs;
			if (m == null || m[0] == null)
				return MouseButtons.None;
			object v = m[0].getValue();
			return v is MouseButtons ? (MouseButtons)v : MouseButtons.None;
		}
		public void designMouseDown(object sender, EPSTDEventArgs e)
		{
			if (ctrl == null || ParentDesigner == null)
				return;
			MouseButtons btn = buttonOf(e);
			EPForm page = OwnerPage;
			clsEPFormDesigner fd = page == null ? null : page.designer;
			if (fd != null && !ForLibrary && clsAppGlobals.frmActive != page)
			{
				clsAppGlobals.frmActive = page;
				clsEPDesignTools.setCallback(fd.ehToolbox);
			}
			bool bAdd = (Control.ModifierKeys & (Keys.Control | Keys.Shift)) != Keys.None && btn == MouseButtons.Left;
			clsEPDesigner top = fd != null ? fd : ParentDesigner;
			if (bAdd)
			{
				// Only performers of one container are selected together.
				clsEPDesigner cur = top.FindContainerWithChildSelection();
				if (cur != null && cur != ParentDesigner)
				{
					top.clearControlSelection();
					top.clearSelectedCurrent();
				}
				if (Selected && !SelectedCurrent)
				{
					ClearSelection();
					ParentDesigner.OnSelectionChange();
					return;
				}
			}
			else if (!Selected)
			{
				top.clearControlSelection();
				top.clearSelectedCurrent();
			}
			if (fd != null)
				fd.clearNonUISelection();
			ParentDesigner.clearSelectedCurrent();
			SetSelection();
			SetSelectCurrent();
			ParentDesigner.OnSelectionChange();
			if (btn == MouseButtons.Left)
			{
				bMouseDown = true;
				ptDown = Control.MousePosition;
			}
			else if (btn == MouseButtons.Right && !ForLibrary)
			{
				showMenu();
			}
		}
		public void designMouseMove(object sender, EPSTDEventArgs e)
		{
			if (!bMouseDown)
				return;
			if (buttonOf(e) != MouseButtons.Left)
			{
				bMouseDown = false;
				return;
			}
			Point p = Control.MousePosition;
			if (Math.Abs(p.X - ptDown.X) > 2 || Math.Abs(p.Y - ptDown.Y) > 2)
				startMove();
		}
		public void designMouseUp(object sender, EPSTDEventArgs e)
		{
			bMouseDown = false;
		}
		/// <summary>
		/// Starts moving the selected performers of the container: each shows an outline, this
		/// one's takes the mouse, and the others follow it.
		/// </summary>
		private void startMove()
		{
			bMouseDown = false;
			Control c = ctrl;
			EPForm page = OwnerPage;
			if (c == null || c.Parent == null || page == null || page.designer == null || ParentDesigner == null)
				return;
			if (clsEPDesignTools.BeforePageChange != null)
				clsEPDesignTools.BeforePageChange(page);
			ShowSelection();
			if (frmSelector == null)
				return;
			FRMbox box = frmSelector.frmbox;
			Rectangle r = c.Parent.RectangleToScreen(c.Bounds);
			int x0 = ptDown.X - r.X;
			int y0 = ptDown.Y - r.Y;
			ParentDesigner.clearMove(box);
			frmSelector.startBox(x0, y0);
			page.designer.LoadContainers(this);
			ParentDesigner.setupMove(x0, y0, box, this);
			// The outline that takes the mouse is also the one that gets Escape.
			box.Activate();
			// Under a window manager the outline is on the screen a moment after it is shown, and a
			// window not yet there cannot take the mouse.
			System.Threading.Thread.Sleep(50);
			box.Capture = true;
		}
		private void showMenu()
		{
			Control c = ctrl;
			if (c == null)
				return;
			IUIText[] txt = null;
			IUIResource r = performer as IUIResource;
			if (r != null)
				txt = r.GetUITexts();
			ContextMenu menu = clsAppGlobals.CreateComponentMenu(null, txt, performer, OwnerPage);
			menu.Show(c, c.PointToClient(Control.MousePosition));
		}
		#endregion
	}
}
