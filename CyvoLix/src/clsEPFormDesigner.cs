using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace CyvoLix 
{
	/// <summary>
	/// Summary description for clsEPFormDesigner.
	/// </summary>
	public class clsEPFormDesigner : clsEPDesigner
	{
		///<summary>
		/// Form event procedure
		///</summary>
		public EPSTDEvent frmMouseDown;
		///<summary>
		/// Form event procedure
		///</summary>
		public EPSTDEvent frmMouseMove;
		///<summary>
		/// Form event procedure
		///</summary>
		public EPSTDEvent frmMouseUp;
		///<summary>
		/// Form event procedure
		///</summary>
		public EPSTDEvent frmKeyDown;
		///<summary>
		/// Form event procedure
		///</summary>
		public EPSTDEvent frmKeyUp;
		///<summary>
		/// Form event procedure
		///</summary>
		public EPSTDEvent frmMove;
		///<summary>
		/// Form event procedure
		///</summary>
		private DragEventHandler frmDragEnter = null;
		///<summary>
		/// Form event procedure
		///</summary>
		private DragEventHandler frmDragDrop = null;
		///<summary>
		/// Form event procedure
		///</summary>
		private PaintEventHandler frmPaint = null;
		///<summary>
		/// Form event procedure
		///</summary>
		public EPSTDEvent frmActivate = null;
		///<summary>
		/// Use this function to set event handler after event of Hooking-up the SubControlID.  This event handler will be called when a sub-control need to adjust its ID because it is new created.
		///</summary>
		public event fnOnAdjustControlID OnSetSubControlID;
		///<summary>
		/// This field saves the max ID used in this form, but if you change the id directly and not via designer.UseMaxID, then the whole form may have some malfunctions.
		///</summary>
		public int		nMaxChildID=0;
		///<summary>
		/// If this form has NonUI Components, then this field will point to a form designer which can display those components but are not shown in the displayed form.
		///</summary>
		public frmNonUI	frmNonUIComponents=null;
		///<summary>
		/// This field will point to the non ui component name change event handler (when name changed of a component in this form).  It is useful only when this form is not the active form.  The host application should use HookupNonUINameChange to work with this form designer.
		///</summary>
		private System.EventHandler	onNonUINamechange = null;
		///<summary>
		/// The form can create a grid to let the target developer design user interface.
		///</summary>
		public clsFormGrid objFormGrid=null;
		///<summary>
		/// This field is used to remember selected non-UI component in this form.
		///</summary>
		public int nSelectedNonUIChild=-1;
		///<summary>
		/// When this is true, it means user has pressed left mouse button.
		///</summary>
		private bool bMouseDown=false;
		///<summary>
		/// When true, it means the user is selecting performers (controls) in this Window/Webpage or Dialog/control.
		///</summary>
		private bool bSelecting=false;
		///<summary>
		/// This field save the mouse position of last pressed position.
		///</summary>
		private int x0=0;
		///<summary>
		/// This field save the mouse position of last pressed position.
		///</summary>
		private int y0=0;
		///<summary>
		/// Save the original situation whether the form has KeyPreview
		///</summary>
		private bool bKeyPreview=false;
		///<summary>
		/// Cycle select tool
		///</summary>
		private FRMSizing frmCycle=null;
		///<summary>
		/// Notifier when the form moves
		///</summary>
		public NotifyFramework onFormMove=null;

		/// <summary>
		/// Constructor of clsEPFormDesigner
		/// </summary>
		public clsEPFormDesigner()
		{
			frmMouseDown = new EPSTDEvent(designMouseDown);
			frmMouseMove = new EPSTDEvent(designMouseMove);
			frmMouseUp = new EPSTDEvent(designMouseUp);
			frmKeyDown = new EPSTDEvent(designKeyDown);
			frmKeyUp = new EPSTDEvent(designKeyUp);
			frmMove = new EPSTDEvent(designMove);
			frmDragEnter = new DragEventHandler(designDragEnter);
			frmDragDrop = new DragEventHandler(designDragDrop);
			frmPaint = new PaintEventHandler(designPaint);
			frmActivate = new EPSTDEvent(designActivate);
		}
		~clsEPFormDesigner()
		{
			removeDesigner();
		}
		///<summary>
		/// The form to be designed
		///</summary>
		public EPForm frmOwner
		{
			get 
			{
				return performer as EPForm;
			}
		}
		public void SelectShowNonUI(int n)
		{
			nSelectedNonUIChild = n;
			// frmNonUIComponents is created in SetDesigner, so this must not run before a form is
			// bound.
			frmNonUIComponents.ReSetPage();
			if( clsAppGlobals.OnHideAllNonUIWindow!=null )
			{
				clsAppGlobals.OnHideAllNonUIWindow(this.frmOwner);
			}
			frmNonUIComponents.Show();
		}
		private void designMove(object sender, EPSTDEventArgs e)
		{
			if( onFormMove!=null )
			{
				// The form is flagged changed only when a move listener is attached.
				performer.Changed = true;
				onFormMove(frmOwner);
			}
		}
		private void designPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if( objFormGrid!=null && objFormGrid.bShowGrid )
			{
				System.Windows.Forms.ControlPaint.DrawGrid(e.Graphics, e.ClipRectangle, new Size(objFormGrid.btGridSize, objFormGrid.btGridSize), frmOwner.BackColor);
			}
		}
		///<summary>
		/// When the form is active, this function will be called.
		///</summary>
		public void designActivate(object sender, EPSTDEventArgs e)
		{
			clsAppGlobals.frmActive = frmOwner;
			clsEPDesignTools.setCallback(ehToolbox);
			if( clsEPDesignTools.PropertyOnShow )
			{
				ShowProperty();
			}
			clsAppGlobals.CurrentObject = this.performer;
		}
		private void designDragEnter(object sender,DragEventArgs e)
		{
			e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}
		/// <summary>
		/// Snap to grid
		/// </summary>
		public int snapToGrid(int x)
		{
			// Rounds to the nearest grid line, with exact halves rounding up. Example: grid 8,
			// x=13 gives m=8, remainder 5 >= 4, so the result is 16; x=11 gives remainder 3, so 8.
			double y = x;
			double z = objFormGrid.btGridSize;
			// Values up to one grid size, including zero and negatives, snap to 0 or to a single
			// grid step. Example: grid 8, x=5 gives 8, while x=-3 gives 0. A grid size of zero
			// would divide by zero.
			if( x>objFormGrid.btGridSize )
			{
				y = y/z;
				int n = (int)y;
				int m = n*objFormGrid.btGridSize;
				y = x-m;
				z = z/2.0;
				if( y>=z )
				{
					x = m+objFormGrid.btGridSize;
				}
				else
				{
					x = m;
				}
			}
			else
			{
				z = z/2.0;
				if( y>=z )
				{
					x = objFormGrid.btGridSize;
				}
				else
				{
					x = 0;
				}
			}
			return x;
		}
		private void designDragDrop(object sender,DragEventArgs e)
		{
			clsControlType obj=null;
			if( e.Data.GetDataPresent(clsControlType.CONTROLTYPE) )
			{
				obj = (clsControlType)e.Data.GetData(clsControlType.CONTROLTYPE);
			}
			if( obj!=null )
			{
				clsEPDesigner designer = FindContainer(e.X, e.Y);
				designer.CreateNewPerformer(e.X, e.Y, obj);
			}
			else if( e.Data.GetDataPresent("EPLibItem") )
			{
                DataObjectLibItem dataObj = (DataObjectLibItem)e.Data.GetData("EPLibItem");
                LibItemData da = dataObj.GetPerformer(false);
				clsAppGlobals.OnCreateObjectsFromLib(this, da, e.X, e.Y);
			}
		}
        public clsEPDesigner OnControlsFindDesignerByHandle(clsEPDesigner ctrl, int h)
        {
            clsEPDesigner d = null;
            if (ctrl.ctrlDesigners != null)
            {
                for (int i = 0; i < ctrl.ctrlDesigners.Length; i++)
                {
                    if (ctrl.ctrlDesigners[i].IsContainer())
                    {
                        // A container whose handle matches is returned at once. Otherwise the
                        // search goes into its children; non-container children are never matched.
                        if (ctrl.ctrlDesigners[i].Ctrl.Handle.ToInt32() == h)
                        {
                            d = ctrl.ctrlDesigners[i];
                            break;
                        }
                        d = OnControlsFindDesignerByHandle(ctrl.ctrlDesigners[i], h);
                        if (d != null)
                        {
                            break;
                        }
                    }
                }
            }
            return d;
        }
		///<summary>
		/// For multiple ui form, this function needs to be called to find different control designer.
		///</summary>
		public clsEPDesigner FindContainer(int x, int y)
		{
			clsEPDesigner designer = this;
			Point pt = new Point(x, y);
			int h = clsWin32EP.WindowFromPoint(pt);
			// Falls back to the form designer when the point is over no window or over the form
			// itself.
			if( h!=0 && h!=frmOwner.Handle.ToInt32() )
			{
				if( ctrlDesigners!=null )
				{
					clsEPDesigner d;
					for(int i=0; i<ctrlDesigners.Length; i++)
					{
						if( ctrlDesigners[i].IsContainer() )
						{
							if( ctrlDesigners[i].Ctrl.Handle.ToInt32()==h )
							{
								designer = ctrlDesigners[i];
								break;
							}
							else if( ctrlDesigners[i].ctrlDesigners!=null )
							{
								d = OnControlsFindDesignerByHandle(ctrlDesigners[i], h);
								if( d!=null )
								{
									designer = d;
									break;
								}
							}
						}
					}
				}
			}
			return designer;
		}
		public void DeleteNonUIComponent(IPerformer p)
		{
			// Property-list and pre-delete notifications are sent only outside library mode; the
			// deletion and the OnDeleteComponent notice always happen.
			if( ForLibrary==false )
			{
				bool change=false;
				if( clsEPDesignTools.BeforePageChange!=null )
				{
					clsEPDesignTools.BeforePageChange(this.frmOwner);
				}
				if( clsEPDesignTools.PropertyOnShow )
				{
					if( clsEPDesignTools.IsPerformerIn(this.frmOwner) )
					{
						change = true;
					}
				}
				if( change )
				{				
					clsEPDesignTools.removePerformerFromPropertyList(p);
				}
				if( clsAppGlobals.BeforeDeleteChild!=null )
				{
					clsAppGlobals.BeforeDeleteChild(this.frmOwner, p);
				}
			}
			frmOwner.DeleteChildPerformerByID( p.ID );
			if( clsAppGlobals.OnDeleteComponent!=null )
			{
				clsAppGlobals.OnDeleteComponent(this.frmOwner, p);
			}
			frmOwner.bDirty = true;
		}
		public override void Delete()
		{
			return;
		}
		///<summary>
		/// Clear the selection of non-UI components.
		///</summary>
		public void clearNonUISelection()
		{
			nSelectedNonUIChild = -1;
			if( this.frmNonUIComponents!=null )
			{
				frmNonUIComponents.ClearSelection();
			}
		}
		///<summary>
		/// This is the mouse down event handler of the form designer.
		///</summary>
		public void designMouseDown(object sender, EPSTDEventArgs e)
		{
			if( ForLibrary==false && clsAppGlobals.frmActive!=this.frmOwner )
			{
				clsAppGlobals.frmActive = frmOwner;
				clsEPDesignTools.setCallback(ehToolbox);
			}
			EPMouseEventArgs m = (EPMouseEventArgs)e;
			clsProperty p = m[0];
			System.Windows.Forms.MouseButtons btn = (System.Windows.Forms.MouseButtons)p.getValue();
			if( btn==System.Windows.Forms.MouseButtons.Left )
			{
				bMouseDown = true;
				p = m.getParameterByIndex(1);
				x0 = (int)p.getValue();
				p = m.getParameterByIndex(2);
				y0 = (int)p.getValue();
			}
			// Any mouse button clears the control, current and non-UI selections, and then
			// refreshes the property display.
			bSelecting = false;
			clearControlSelection();
			clearSelectedCurrent();
			clearNonUISelection();
			OnSelectionChange();
			if( btn==System.Windows.Forms.MouseButtons.Right && ForLibrary==false )
			{
				p = m.getParameterByIndex(1);
				x0 = (int)p.getValue();
				p = m.getParameterByIndex(2);
				y0 = (int)p.getValue();
				Point pt = new Point(x0, y0);
				IUIText[] txt=null;
				IUIResource r = performer as IUIResource;
				if( r!=null )
				{
					txt = r.GetUITexts();
				}
				ContextMenu menu = clsAppGlobals.CreateComponentMenu(null, txt, this.performer, OwnerPage);
				this.AddExtraPageMenu(menu);
				clsAppGlobals.OnAddPageMenus(menu);
				menu.Show(OwnerPage, pt);
			}				
		}
		///<summary>
		/// To add extra page's menus
		///</summary>
		public void AddExtraPageMenu(ContextMenu menu)
		{
			MenuItem item = new MenuItem(clsAppGlobals.objUIText.GetText(ep.objMsg, 30));
			item.Click += new EventHandler(this.showExtraPerformers_Click);
			menu.MenuItems.Add(item);
			item = new MenuItem(clsAppGlobals.objUIText.GetText(ep.objMenus, 17));
			item.Click += new EventHandler(this.closePage_Click);
			menu.MenuItems.Add(item);
		}
		///<summary>
		/// Mouse move event of the design background form
		///</summary>
		public void designMouseMove(object sender, EPSTDEventArgs e)
		{
			if( bMouseDown )
			{
                clsProperty p;
                EPMouseEventArgs m = (EPMouseEventArgs)e;
                p = m[0];
                System.Windows.Forms.MouseButtons btn = (System.Windows.Forms.MouseButtons)p.getValue();
				// Ctrl plus left drag moves the whole design surface by the mouse delta from the
				// press point instead of starting a rubber-band selection.
				if( (Control.ModifierKeys&Keys.Control)==Keys.Control && btn==MouseButtons.Left )
				{
                    p = m.getParameterByIndex(1);
					int x1 = (int)p.getValue();
                    p = m.getParameterByIndex(2);
					int y1 = (int)p.getValue();
					int nx = (this.Ctrl.Left+x1-x0);
					int ny = (this.Ctrl.Top+y1-y0);
					this.Ctrl.Location = new Point(nx, ny);
				}
				else
				{
					// The rubber-band window is started only once per press. It takes mouse
					// capture, and from then on it tracks the drag and reports through
					// OnCycleSelect.
					if( bSelecting==false )
					{
						if( this.frmCycle==null )
						{
							frmCycle = new FRMSizing();
							frmCycle.Hide();
							frmCycle.OnFinish += new MoveSizeFinish(this.OnCycleSelect);
						}
                        p = m.getParameterByIndex(1);
						this.x0 = (int)p.getValue();
                        p = m.getParameterByIndex(2);
						this.y0 = (int)p.getValue();
						frmCycle.TopMost = true;
						Point pt = new Point(this.x0, this.y0);
						pt = frmOwner.PointToScreen(pt);
						frmCycle.Left = pt.X;
						frmCycle.Top = pt.Y;
						frmCycle.Width = 1;
						frmCycle.Height = 1;
						frmCycle.setStartingPoint(pt.X, pt.Y);
						frmCycle.Show();
						// The position and size are set again after Show, since showing the window
						// can change them.
						frmCycle.Left = pt.X;
						frmCycle.Top = pt.Y;
						frmCycle.Width = 1;
						frmCycle.Height = 1;
						frmCycle.Capture = true;
						bSelecting = true;
					}
				}
			}
		}
		///<summary>
		/// Mouse up event of the design background form
		///</summary>
		public void designMouseUp(object sender, EPSTDEventArgs e)
		{
			bMouseDown = false;
			bSelecting = false;
		}
		/// <summary>
		/// Move the selected controls
		/// </summary>
		public void designFormMovingControl(object sender, EPSTDEventArgs e)
		{
		}		
		///<summary>
		/// Set the form to be designed, it will set events of the form and initialize designer of each control in the form.
		///</summary>
		public void SetDesigner(EPForm frm)
		{
			// Any earlier form is detached first, so handlers are never plugged twice.
			removeDesigner();
			if( frm==null )
			{
				return;
			}
			performer = frm;
			bKeyPreview = frmOwner.KeyPreview;
			// KeyPreview is forced on so the designer sees key events before child controls do.
			// The original value is saved and restored in removeDesigner.
			frmOwner.KeyPreview = true;
			frmOwner.AllowDrop = true;
			bMouseDown = false;
			IEventPlug plug;
			IPerformer p = this.frmOwner;
			// The event IDs map to form events: 0 mouse down, 1 move, 2 up, 3 key down, 4 key up,
			// 5 move, 7 activate. removeDesigner must unplug exactly this same set.
			plug = p.getEventByID(0).getBaseEvent();
			plug.Plug(frmMouseDown);
			plug = p.getEventByID(1).getBaseEvent();
			plug.Plug(frmMouseMove);
			plug = p.getEventByID(2).getBaseEvent();
			plug.Plug(frmMouseUp);
			plug = p.getEventByID(4).getBaseEvent();
			plug.Plug(frmKeyUp);
			plug = p.getEventByID(3).getBaseEvent();
			plug.Plug(frmKeyDown);
			plug = p.getEventByID(7).getBaseEvent(); // OnActivate
			plug.Plug(frmActivate);
			plug = p.getEventByID(5).getBaseEvent(); // OnMove
			plug.Plug(frmMove);

			frmOwner.AllowDrop = true;
			frmOwner.DragEnter += frmDragEnter;
			frmOwner.DragDrop += frmDragDrop;
			frmOwner.Paint += frmPaint;
			// nMaxChildID is rebuilt from the children's current IDs so that new IDs start above
			// every existing one.
			nMaxChildID = 0;
			Control ctrl;
			int i=0;
			int j;
			// The first pass counts only IPerformer children, so the designer array has no empty
			// slots for plain controls.
			for(j=0; j<frmOwner.Controls.Count; j++)
			{
				if( frmOwner.Controls[j] is IPerformer )
				{
					i++;
				}
			}
			int n=0;
			this.ctrlDesigners = new clsControlDesigner[i];
			for(i=0; i<frmOwner.Controls.Count; i++)
			{
				// A child whose designer fails to set up is skipped; only successful ones advance
				// n, so failures leave null slots at the tail.
				try
				{
					ctrl = frmOwner.Controls[i];
					p = ctrl as IPerformer;
					if( p!=null )
					{
						if( p.ID>nMaxChildID )
						{
							nMaxChildID = p.ID;
						}
						this.ctrlDesigners[n] = new clsControlDesigner();
						this.ctrlDesigners[n].SetDesigner(this, ctrl);
						n++;
					}
				}
				catch
				{
				}
			}
			this.clearSelectedCurrent();
			if( this.frmCycle==null )
			{
				frmCycle = new FRMSizing();
				frmCycle.Hide();
				frmCycle.OnFinish += new MoveSizeFinish(this.OnCycleSelect);
			}
			frmNonUIComponents = new frmNonUI();
			frmNonUIComponents.CheckSetPage(this);
			frmNonUIComponents.Hide();
			this.onNonUINamechange = new EventHandler(frmNonUIComponents.OnPerformerChange);
		}
		///<summary>
		/// Hooking up the NonUI's performer on change handler
		///</summary>
		public void HookupNonUINameChange(clsPropertyWnd propList)
		{
			if( this.onNonUINamechange!=null )
			{
				// Removing before adding keeps the handler attached only once, however often this
				// is called.
				propList.AfterNameChange -= this.onNonUINamechange;
				propList.AfterNameChange += this.onNonUINamechange;
			}
		}
		///<summary>
		/// Remove designer of the form and the controls in the form
		///</summary>
		public void removeDesigner()
		{
			if( frmNonUIComponents!=null )
			{
				// The flag is set before Close so the window closes for real rather than just
				// hiding.
				frmNonUIComponents.bClosing = true;
				frmNonUIComponents.Close();
				frmNonUIComponents = null;
			}
			if( ctrlDesigners!=null )
			{
				int i;
				for(i=0; i<ctrlDesigners.Length; i++)
				{
					if( ctrlDesigners[i]!=null )
					{
						ctrlDesigners[i].removeDesigner();
						ctrlDesigners[i] = null;
					}
				}
				ctrlDesigners = null;
			}
			if( frmCycle!=null )
			{
				frmCycle.Close();
				frmCycle = null;
			}
			// A designer that was never bound, or was already removed, stops here. That keeps the
			// finalizer and repeated calls from touching a form that is not there.
			if( frmOwner==null )
            {
				return;
            }
			IPerformer p = this.frmOwner;
			IEventPlug plug;
			plug = p.getEventByID(0).getBaseEvent();
			plug.Unplug();
			plug = p.getEventByID(1).getBaseEvent();
			plug.Unplug();
			plug = p.getEventByID(2).getBaseEvent();
			plug.Unplug();
			plug = p.getEventByID(4).getBaseEvent();
			plug.Unplug();
			plug = p.getEventByID(3).getBaseEvent();
			plug.Unplug();
			plug = p.getEventByID(7).getBaseEvent(); // OnActivate
			plug.Unplug();
			plug = p.getEventByID(5).getBaseEvent(); // OnMove
			plug.Unplug();

			frmOwner.DragEnter -= frmDragEnter;
			frmOwner.DragDrop -= frmDragDrop;
            frmOwner.Paint -= frmPaint;
			frmOwner.KeyPreview = this.bKeyPreview;
			// Clearing performer makes frmOwner null, so a second call skips the unplugging.
			this.performer = null;
		}
		/// <summary>
		/// Cancel Moving
		/// </summary>
		public void CancelMove()
		{
			if( ctrlDesigners!=null )
			{
				for(int i=0; i<ctrlDesigners.Length; i++)
				{
					ctrlDesigners[i].CancelMove();
				}
			}
		}
		///<summary>
		/// Paste selected controls
		///</summary>
		public void PasteControls(PerformerSaver ps)
		{
			this.clearControlSelection();
			ps.RecreatePerformers();
			bool b;
			IPerformer p;
			Control ctrl;
			IPerformer[] c = ps.GetPerformers();
			int i;
			for(i=0; i<c.Length; i++)
			{
				c[i].GetType();
				p = c[i];
				// Every pasted performer and all its nested children get fresh IDs before they are
				// added, so they never collide with IDs already on the page. onSubCtrlSetID
				// reports each old-to-new pair through OnSetSubControlID.
				p.ID = this.UseMaxID();
				p.InstanceName = OwnerPage.GetNewControlName(p.StaticTypeName, p.ID);
				ctrl = p as System.Windows.Forms.Control;
				if( ctrl!=null )
				{
					this.onSubCtrlSetID(ctrl);
				}
				this.AddNewPerformer(p, out b);
			}
			int j;
			// Names are assigned in a second pass, only after all pasted items have IDs and have
			// been added, because GetNewControlName takes the new ID and checks the page for names
			// already in use.
			for(j=0; j<c.Length; j++)
			{
				ctrl = c[j] as System.Windows.Forms.Control;
				if( ctrl!=null )
				{
					this.onSubCtrlSetName(ctrl);
				}
			}
			IDeserialize2 ds;

			// The deserialize phases run in strict order across the whole batch: first-0 for every
			// item, then OnDeserialize, then Deserialize2. This lets items that refer to each
			// other find their peers already set up at each stage.
			for(i=0; i<c.Length; i++)
			{
				ds = c[i] as IDeserialize2;
				if( ds!=null )
				{
					ds.OnDeserializeFirst0();
				}
				else
				{
					ctrl = c[i] as System.Windows.Forms.Control;
					if( ctrl!=null )
					{
						this.onSubCtrlDeserializeFirst0(ctrl);
					}
				}
			}

			for(i=0; i<c.Length; i++)
			{
				c[i].OnDeserialize();
				ctrl = c[i] as System.Windows.Forms.Control;
				if( ctrl!=null )
				{
					this.onSubCtrlDeserialize(ctrl);
				}
			}
			for(i=0; i<c.Length; i++)
			{
				ds = c[i] as IDeserialize2;
				if( ds!=null )
				{
					ds.OnDeserialize2();
				}
				else
				{
					ctrl = c[i] as System.Windows.Forms.Control;
					if( ctrl!=null )
					{
						this.onSubCtrlDeserialize2(ctrl);
						ctrl.BringToFront();
						p = ctrl as IPerformer;
						// Pasted controls are offset by 3 pixels right and down so they do not lie
						// exactly on top of the source. Only controls without IDeserialize2 take
						// this offset and get selected.
						p.setProperty(1, null, ctrl.Left+3);
						p.setProperty(2, null, ctrl.Top+3);
						this.setControlSelection(p);
					}
				}
			}
			this.frmOwner.Refresh();
		}
        ///<summary>
        /// Paste the control from pasting source
        ///</summary>
        public void PasteControl(IPerformer newObj)
        {
            bool b;
            // As in PasteControls, a single paste runs the same ID, name and deserialize order,
            // but with no position offset.
            newObj.GetType();
            newObj.ID = this.UseMaxID();
            newObj.InstanceName = OwnerPage.GetNewControlName(newObj.StaticTypeName, newObj.ID);
            Control ctrl = newObj as System.Windows.Forms.Control;
            if (ctrl != null)
            {
                this.onSubCtrlSetID(ctrl);
            }
            this.AddNewPerformer(newObj, out b);
            if (ctrl != null)
            {
                this.onSubCtrlSetName(ctrl);
            }
            IDeserialize2 ds = newObj as IDeserialize2;
            if (ds != null)
            {
                ds.OnDeserializeFirst0();
            }
            if (ctrl != null)
            {
                this.onSubCtrlDeserializeFirst0(ctrl);
            }
            newObj.OnDeserialize();
            if (ctrl != null)
            {
                this.onSubCtrlDeserialize(ctrl);
            }
            if (ds != null)
            {
                ds.OnDeserialize2();
            }
            if (ctrl != null)
            {
                this.onSubCtrlDeserialize2(ctrl);
                ctrl.BringToFront();
                this.setControlSelection(newObj);
            }
        }
		private void onSubCtrlSetName(System.Windows.Forms.Control ctrl)
		{
			IPerformer p;
			for(int j=0; j<ctrl.Controls.Count; j++)
			{
				p = ctrl.Controls[j] as IPerformer;
				if( p!=null )
				{
					p.InstanceName = OwnerPage.GetNewControlName(p.StaticTypeName, p.ID);
				}
				this.onSubCtrlSetName(ctrl.Controls[j]);
			}
		}
		private void onSubCtrlSetID(System.Windows.Forms.Control ctrl)
		{
			IPerformer p;
			for(int j=0; j<ctrl.Controls.Count; j++)
			{
				p = ctrl.Controls[j] as IPerformer;
				// The old ID is kept so that listeners can remap references from the old ID to the
				// new one.
				if( p!=null )
				{
					int n = p.ID;
					p.ID = this.UseMaxID();
					if( this.OnSetSubControlID!=null )
					{
						OnSetSubControlID(p.ID, n);
					}
				}
				this.onSubCtrlSetID(ctrl.Controls[j]);
			}
		}
		private void onSubCtrlDeserialize(System.Windows.Forms.Control ctrl)
		{
			IPerformer p;
			for(int j=0; j<ctrl.Controls.Count; j++)
			{
				p = ctrl.Controls[j] as IPerformer;
				if( p!=null )
				{
					p.OnDeserialize();
				}
				this.onSubCtrlDeserialize(ctrl.Controls[j]);
			}
		}
		private void onSubCtrlDeserialize2(System.Windows.Forms.Control ctrl)
		{
			IDeserialize2 p;
			for(int j=0; j<ctrl.Controls.Count; j++)
			{
				p = ctrl.Controls[j] as IDeserialize2;
				if( p!=null )
				{
					p.OnDeserialize2();
				}
				this.onSubCtrlDeserialize2(ctrl.Controls[j]);
			}
		}
		private void onSubCtrlDeserializeFirst0(System.Windows.Forms.Control ctrl)
		{
			IDeserialize2 p;
			for(int j=0; j<ctrl.Controls.Count; j++)
			{
				p = ctrl.Controls[j] as IDeserialize2;
				if( p!=null )
				{
					p.OnDeserializeFirst0();
				}
				this.onSubCtrlDeserializeFirst0(ctrl.Controls[j]);
			}
		}
		///<summary>
		/// Get unused child id in the form
		///</summary>
		public int UseMaxID()
		{
			int i=1;
			// The lock covers both the read and the update of nMaxChildID, so two callers locking
			// on this object never get the same ID.
			lock(this)
			{
				// The next ID is one above the largest of the cached maximum, the sub-control
				// maximum and every child's ID. Because the new value is cached, calls made in
				// sequence never hand out the same ID twice, even before the control is added.
				i = GetMaxID()+1;
				this.nMaxChildID = i;
			}
			return i;
		}
		///<summary>
		/// Get max child id of this form
		///</summary>
		public int GetMaxID()
		{
			int nid = this.nMaxChildID;
			int j;
            int m = MaxSubControlID();
            if (m > nid)
            {
                nid = m;
            }
			 IPerformer[] p = frmOwner.Children;
			 if( p!=null )
			 {
				 for(j=0; j<p.Length; j++)
				 {
					 // The >= comparison leaves the result unchanged on equal IDs; duplicate IDs
					 // simply resolve to that shared maximum.
					 if( p[j].ID>=nid )
					 {
						 nid = p[j].ID;
					 }
				 }
			 }
			return nid;
		}
		///<summary>
		/// When the selections of the designer have been changed, this function will be called.
		///</summary>
		public override void OnSelectionChange()
		{
			int i;
			if( ForLibrary )
			{
				i = ShowPropertiesSelectedControlsLib();
			}
			else
			{
				i = ShowPropertiesSelectedControls();
			}
			// The result counts the selected controls: 0 shows the page or the selected non-UI
			// component, a positive count drops the non-UI selection, and -1 leaves it unchanged.
			switch( i )
			{
				case 0:
				{
					if( this.nSelectedNonUIChild<0 )
					{
						if( ForLibrary )
						{
							FireOnSelect(this, enumDesignSelectionType.Single);
						}
						else
						{
							clsEPDesignTools.showPerformer(this.OwnerPage);
						}
					}
					else
					{
						IPerformer po = this.OwnerPage.GetNonUIChild(this.nSelectedNonUIChild);
						if( po!=null )
						{
							if( ForLibrary==false )
							{
								clsEPDesignTools.showPerformer(po);
							}
						}
						else
						{
							// The remembered non-UI index no longer resolves to a component, so it
							// is reset and the page is shown instead.
							nSelectedNonUIChild = -1;
							if( ForLibrary )
							{
								FireOnSelect(this, enumDesignSelectionType.Single);
							}
							else
							{
								clsEPDesignTools.showPerformer(this.OwnerPage);
							}
						}
					}
					break;
				}
				case 1:
				{
					nSelectedNonUIChild = -1;
					break;
				}
				case -1:
				{
					break;
				}
				default:
				{
					nSelectedNonUIChild = -1;
					break;
				}
			}
		}
		///<summary>
		/// This function is the cycle select event handler
		///</summary>
		private void OnCycleSelect(object sender, EventArgsSizing e)
		{
			// The sizing window reports a screen rectangle; converting its origin to client
			// coordinates lets it be compared with child Left and Top, which are relative to the
			// form.
			Point mpt = new Point(e.X, e.Y);
			mpt = this.frmOwner.PointToClient(mpt);
			int mx = mpt.X+e.Width;
			int my = mpt.Y+e.Height;
			int x;
			int y, my2;
			bool b;
			bool ok;
			for(int i=0; i<this.ctrlDesigners.Length; i++)
			{
				ok = false;
				// A null slot ends the scan, so designers are assumed to fill the array from the
				// front.
				if( ctrlDesigners[i]==null )
				{
					break;
				}
				if( ctrlDesigners[i].ctrl==null )
				{
					continue;
				}
				x = ctrlDesigners[i].ctrl.Left+ctrlDesigners[i].ctrl.Width;
				y = ctrlDesigners[i].ctrl.Top+ctrlDesigners[i].ctrl.Height;
				// A control is hit when its vertical span overlaps the rectangle's: either its
				// bottom lies inside the rectangle, or the rectangle's bottom lies at or below its
				// top. Example: rectangle Y 10..50 and control Top 40, Height 30 (bottom 70) gives
				// my=50 < 70 and 50 >= 40, so it is hit.
				if( my>=y )
				{
					b = false;
					if( mpt.Y<=y )
					{
						b = true;
					}
				}
				else
				{
					if( my<ctrlDesigners[i].ctrl.Top )
					{
						b = false;
					}
					else
					{
						b = true;
					}
				}
				if( b==true )
				{
					// The same overlap test is applied horizontally; the control is selected only
					// when both axes overlap, and every other control is cleared.
					if( mx>=x )
					{
						if( mpt.X<=x )
						{
							ok = true;
						}
					}
					else if( mx>=ctrlDesigners[i].ctrl.Left )
					{
						ok = true;
					}
				}
				if( ok )
				{
					ctrlDesigners[i].SetSelection();
				}
				else
				{
					ctrlDesigners[i].ClearSelection();
				}
			}
			if( ForLibrary )
			{
				FireOnSelect(this, enumDesignSelectionType.Single);
			}
			else
			{
				// The property window switches to multiple selection only when it already shows
				// this form.
				if( clsEPDesignTools.PropertyOnShow && clsEPDesignTools.frmProperty.IsPerformerIn(this.frmOwner) )
				{
					clsEPDesignTools.setMultipleSelection( this.frmOwner );
				}
			}
		}
		///<summary>
		/// Called by LoadContainers to collect Windows Handles of a container designer and its children.
		///</summary>
		private void OnControlsUseContainer(clsControlDesigner caller, clsControlDesigner theContainer, clsContainerItem parentItem, bool bSelected)
		{
			clsContainerItem ci;
			if( bSelected==true )
			{
				parentItem.AddSubWindow(theContainer.Ctrl.Handle.ToInt32());
				ci = parentItem;
			}
			else
			{
				// Not yet under a selected container: the container gets its own item, flagged
				// when it is the caller's direct parent, so its children's handles are grouped
				// separately.
				ci = caller.frmSelector.frmbox.containers.AddItem(theContainer, theContainer==caller.ParentDesigner, theContainer.Ctrl.Handle.ToInt32());
			}
			// The container's own cover window and design surface belong to its item.
			ICoveredControl cov = theContainer.Ctrl as ICoveredControl;
			System.Windows.Forms.Form f;
			if( cov!=null )
			{
				f = cov.GetCover();
				if( f!=null )
				{
					ci.AddSubWindow(f.Handle.ToInt32());
				}
			}
			IEPDesign eDesign = theContainer.Ctrl as IEPDesign;
			Control d;
			if( eDesign!=null )
			{
				d = eDesign.desiner;
				if( d!=null )
				{
					ci.AddSubWindow(d.Handle.ToInt32());
				}
			}
			if( theContainer.ctrlDesigners!=null )
			{
				for(int i=0; i<theContainer.ctrlDesigners.Length; i++)
				{
					if( theContainer.ctrlDesigners[i].Selected )
					{
						theContainer.ctrlDesigners[i].frmSelector.SaveHandles(ci);
					}
					if( theContainer.ctrlDesigners[i].IsContainer() )
					{
						if( bSelected==false )
						{
							// Once a container is selected the flag stays true for all later
							// siblings and their subtrees, since it is only ever raised here,
							// never reset.
							bSelected = theContainer.ctrlDesigners[i].Selected;
						}					
						OnControlsUseContainer(caller, theContainer.ctrlDesigners[i], ci, bSelected);
					}
					else
					{
						ci.AddSubWindow(theContainer.ctrlDesigners[i].Ctrl.Handle.ToInt32());
					}
					cov = theContainer.ctrlDesigners[i].Ctrl as ICoveredControl;
					if( cov!=null )
					{
						f = cov.GetCover();
						if( f!=null )
						{
							ci.AddSubWindow(f.Handle.ToInt32());
						}
					}
					eDesign = theContainer.ctrlDesigners[i].Ctrl as IEPDesign;
					if( eDesign!=null )
					{
						d = eDesign.desiner;
						if( d!=null )
						{
							ci.AddSubWindow(d.Handle.ToInt32());
						}
					}
				}
			}
		}
		///<summary>
		/// This function will update the handle list in all of its selected child controls.
		///</summary>
		public void LoadContainers(clsControlDesigner caller)
		{
			if( caller==null || ctrlDesigners==null )
			{
				return;
			}
			if( caller.frmSelector!=null && caller.frmSelector.frmbox!=null )
			{
				// The handle list is rebuilt from scratch on each call, so stale handles from
				// removed or reparented controls never survive.
				caller.frmSelector.frmbox.containers = new clsContainers();
				// The form itself is the root item; it is flagged as the parent when the caller
				// sits directly on the form.
				clsContainerItem ci = caller.frmSelector.frmbox.containers.AddItem(this, caller.ParentDesigner==this, frmOwner.Handle.ToInt32());
				if( caller.ParentDesigner==this )
				{
					caller.frmSelector.SaveHandles(ci);
				}
				for(int i=0; i<ctrlDesigners.Length; i++)
				{
					if( ctrlDesigners[i]!=null )
					{
						if( ctrlDesigners[i].Selected && ctrlDesigners[i].frmSelector!=null )
						{
							ctrlDesigners[i].frmSelector.SaveHandles(ci);
						}
						if( ctrlDesigners[i].IsContainer() )
						{
							OnControlsUseContainer(caller, ctrlDesigners[i], ci, ctrlDesigners[i].Selected);
						}
						else if( ctrlDesigners[i].Ctrl!=null )
						{
							ci.AddSubWindow(ctrlDesigners[i].Ctrl.Handle.ToInt32());
							ICoveredControl cov = ctrlDesigners[i].Ctrl as ICoveredControl;
							System.Windows.Forms.Form f;
							if( cov!=null )
							{
								f = cov.GetCover();
								if( f!=null )
								{
									ci.AddSubWindow(f.Handle.ToInt32());
								}
							}
							IEPDesign eDesign = ctrlDesigners[i].Ctrl as IEPDesign;
							Control d;
							if( eDesign!=null )
							{
								d = eDesign.desiner;
								if( d!=null )
								{
									ci.AddSubWindow(d.Handle.ToInt32());
								}
							}
						}
					}
				}
			}
		}
		private void closePage_Click(object sender, System.EventArgs e)
		{
			EPForm frm = this.OwnerPage;
			if( frm!=null )
			{
				frm.Close();
			}
		}
		///<summary>
		/// Show NonUI components in a window
		///</summary>
		private void showExtraPerformers_Click(object sender, System.EventArgs e)
		{
			EPForm frm = this.OwnerPage;
			if( frm!=null && frm.designer!=null )
			{
				frm.designer.ShowNonUI();
			}
		}
		public void ShowNonUI()
		{
			if( this.ForLibrary==false )
			{
				if( clsAppGlobals.OnHideAllNonUIWindow!=null )
				{
					clsAppGlobals.OnHideAllNonUIWindow((EPForm)this.performer);
				}
				frmNonUIComponents.Show();
			}
		}
	}
}
