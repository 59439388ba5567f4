/*
 * Holds the design-time state of one container in a form designer: the performer being designed
 * plus an array of child designers (clsControlDesigner, which derives from this class), so the
 * designers form a tree that mirrors the nested controls. New items enter through
 * CreateNewPerformer, then createNewPerformer, then AddNewPerformer; removal runs through Delete,
 * then FindContainer, then DeleteSelectedControls, then DeleteControl. Selection lives in each
 * child's Selected and SelectedCurrent flags, and is shown either through the shared property
 * window in clsEPDesignTools or, in library mode, through the OnDesignerSelected event. Group
 * moves and resizes work by subscribing every selected child's selector box to the dragged box's
 * event in setupMove or setupReSizing, then unsubscribing in clearMove or clearReSizing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Each instance wraps one performer. When that performer is a container, the designers of its
	/// direct children are kept in ctrlDesigners, and many methods recurse through the children's
	/// own ctrlDesigners.
	/// </summary>
	public class clsEPDesigner
	{
		/// <summary>
		/// The object being designed. It is an EPForm for a page, or a control for a nested
		/// designer. Ctrl, OwnerPage and IsContainer are all derived from it.
		/// </summary>
		public IPerformer performer=null;
		/// <summary>
		/// Direct child designers, grown by one entry per add and rebuilt on delete or shift. It is
		/// null until the first child is added. After deleting every child it becomes an empty
		/// array; after ShiftContainer moves every child it becomes null, so callers check for
		/// both.
		/// </summary>
		public clsControlDesigner[] ctrlDesigners=null;
		/// <summary>
		/// When set, selection is reported through OnDesignerSelected instead of the property
		/// window, and new non-UI children are not auto-selected in AddNewPerformer.
		/// </summary>
		public bool ForLibrary=false;
		/// <summary>
		/// Raised by ShowPropertiesSelectedControlsLib and FireOnSelect. SetForLib attaches the
		/// same handler at every level of the tree.
		/// </summary>
		public event fnNotifySelection   OnDesignerSelected=null;
        public ToolSelectChangeEvent ehToolbox=null;
        
		public clsEPDesigner()
		{
		}

        /// <summary>
        /// Add a SubControl
        /// </summary>
        public clsControlDesigner AddSubControl(Control ctrl)
        {
            int n;

            clsControlDesigner objCtrlDesigner = new clsControlDesigner();
            objCtrlDesigner.performer = (IPerformer)ctrl;

            // The first child creates a one-slot array. Later children copy into an array one
            // longer; for example, 3 entries become 4 and the new designer goes at index 3.
            if (ctrlDesigners == null)
            {
                n = 0;
                ctrlDesigners = new clsControlDesigner[1];
            }
            else
            {
                n = ctrlDesigners.Length;
                clsControlDesigner[] dv = new clsControlDesigner[n + 1];
                for (int i = 0; i < n; i++)
                {
                    dv[i] = ctrlDesigners[i];
                }
                ctrlDesigners = dv;
            }
            ctrlDesigners[n] = objCtrlDesigner;
            return objCtrlDesigner;
        }

		/// <summary>
		/// Lowers the property at index 1 of every selected child by n, clamping at 0. For example,
		/// a value of 3 with n=1 becomes 2, and a value of 0 becomes -1 and is clamped to 0.
		/// Children with no control are skipped. designKeyDown calls this with n=1 for the Left
		/// key.
		/// </summary>
		public void MoveSelectedChildrenLeft(int n)
		{
			if(ctrlDesigners!=null)
			{
				for(int i=0;i<this.ctrlDesigners.Length;i++)
				{
					if(ctrlDesigners[i].Selected && ctrlDesigners[i].Ctrl!=null)
					{
						// Reads the stored value through the property object and writes it back
						// through setProperty, so the change goes through the performer's own
						// property path rather than through Control members.
						int x=clsProperty.ToInt(ctrlDesigners[i].performer[1].objProperty.getCoreValue())-n;
						if(x<0)
						{
							x=0;
						}
						ctrlDesigners[i].performer.setProperty(1,null,x);
					}
				}
			}
		}

        /// <summary>
        /// The performer as a WinForms Control. It is null when the performer isn't a Control, and
        /// in that case Findform returns null.
        /// </summary>
        public Control Ctrl
        {
            get
            {
                return performer as Control;
            }
        }

        /// <summary>
        /// The page that owns this designer: the performer itself when it is an EPForm, otherwise
        /// the EPForm found by walking up the control's parents.
        /// </summary>
        public EPForm OwnerPage
        {
            get
            {
                if (performer is EPForm)
                    return (EPForm)performer;
                else
                    return this.Findform();
            }
        }

        /// <summary>
        /// A performer implementing IEPUIDesigner decides for itself through its IsContainer
        /// property. Otherwise only an EPForm counts as a container. FindContainer,
        /// FindControlDesigner and the selection searches descend only into designers for which
        /// this returns true.
        /// </summary>
        public virtual bool IsContainer()
        {
            IEPUIDesigner ui=performer as IEPUIDesigner;
            if (ui != null)
                return ui.IsContainer;
            else
            {
                if (performer is EPForm)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a new item of the toolbox type objData at screen point (x, y). It returns the
        /// new performer, or null when the page has no form designer or creation fails. The page's
        /// existing control selection is cleared first, so the new item becomes the only selection.
        /// </summary>
        public IPerformer CreateNewPerformer(int x, int y, clsControlType objData)
        {
            clsEPFormDesigner d = this.OwnerPage.designer;
            if (d == null)
                return null;

            IPerformer performer = null;

            d.clearControlSelection();
            // x and y are screen coordinates. PointToClient turns them into this container's
            // client coordinates, because the new control is placed inside Ctrl.
            Point pt = Ctrl.PointToClient(new Point(x, y));

            // With snapping on, both coordinates pass through the form designer's snapToGrid
            // before the control is created, so its first Location is already on the grid.
            if (d.objFormGrid.bSnapToGrid)
            {
                pt.X = d.snapToGrid(pt.X); ; pt.Y = d.snapToGrid(pt.Y);
            }

            bool bIsControl=false;
            // The returned index means two different things. For a control it indexes
            // this.ctrlDesigners; for a non-UI item it indexes OwnerPage.Children. bIsControl
            // tells which one applies. A negative value means the creation failed and was already
            // reported.
            int n=createNewPerformer(objData.AssemblyIndex, objData.ControlType, pt,out bIsControl);
            if (n < 0)
                return null;
            if (bIsControl)
            {
                this.ctrlDesigners[n].SetSelection();
                this.ctrlDesigners[n].ForLibrary = this.ForLibrary;

				performer = this.ctrlDesigners[n].performer;
			}
            else 
            {

            
                // A non-UI child has no designer in this tree, so it is selected through the form
                // designer's nSelectedNonUIChild index instead.
                d.nSelectedNonUIChild=n;
                performer=d.OwnerPage.Children[n] as IPerformer;

                

            }

            OnSelectionChange();
            return performer;
        
        }

        /// <summary>
        /// Create a performer and return the index of its designer in designer[]
        /// </summary>
        public int createNewPerformer(int nAssembly, int nType, Point pt, out bool bIsControl)
        {
            bIsControl = false;
            try
            {
                clsEPFormDesigner d = this.OwnerPage.designer;
                

                IPerformer newobj= clsAppGlobals.PerformerFactory.MakeObject(nAssembly, nType) as IPerformer;
				Iepid pid=(Iepid)newobj;
                // The ID is assigned before the name because GetNewControlName takes the ID. Both
                // are assigned before AddNewPerformer, which copies the page ID into ParentID and
                // hands the object to the property list.
                pid.ID =d.UseMaxID();
                pid.InstanceName = this.OwnerPage.GetNewControlName(pid.StaticTypeName, pid.ID);
                Control newctrl =newobj as Control;
                if(newctrl!=null)
                {
                   // Location is set before the control joins Ctrl.Controls, so it first appears
                   // at the requested point.
                   newctrl.Location = new Point(pt.X, pt.Y);
                }

                int n=this.AddNewPerformer(newobj,out bIsControl);

                // Defaults are applied after the object is attached, so setDefault runs with the
                // object already in its parent.
                newobj.setDefault();

                if(bIsControl)
                {
                    // A container with its own design logic is told about every new control child;
                    // non-UI children never reach this call.
                    if (this.Ctrl is IEPUIDesigner)
                    {
                        ((IEPUIDesigner)this.Ctrl).OnAddItem(newobj);
                    }

                    this.ctrlDesigners[n].ShowSelection();
				}

                return n;
            }
            catch (Exception e)
            {
                clsAppGlobals.NotifyException(this, e);
            }
            // -1 means creation failed after the exception was reported.
            return -1;
        }

		/// <summary>
		/// Attaches newObj under this designer and returns its index, with bIsControl telling which
		/// list the index refers to. A Control gets a new clsControlDesigner appended to
		/// ctrlDesigners and is added to Ctrl.Controls. Anything else is added to the owning page's
		/// children list instead. In both cases this performer is marked changed and the object is
		/// registered with the design tools.
		/// </summary>
		public int AddNewPerformer(IPerformer newObj, out bool bIsControl)
		{
            bIsControl = false;
            int n;

			if(this.ctrlDesigners==null)
				n=0;
			else
				n=this.ctrlDesigners.Length;


            // ParentID is always the owning page's ID, even when this designer is a nested
            // container. OwnerPage must implement Iepid or this cast throws.
            newObj.ParentID = ((Iepid)OwnerPage).ID;
            Control newctrl =newObj as Control;
			if(newctrl!=null)
			{
                bIsControl = true;

				// Grows the designer array by one, as in AddSubControl. With 2 children, n is 2,
				// the new array has 3 slots and the new designer fills index 2.
				clsControlDesigner[] dv = new clsControlDesigner[n+1];
				for(int i=0;i<n;i++)
				{
					dv[i]=this.ctrlDesigners[i];
				}
				this.ctrlDesigners=dv;

				clsControlDesigner obj=new clsControlDesigner();
				this.ctrlDesigners[n]=obj;

				this.Ctrl.Controls.Add(newctrl);
				// SetDesigner is called after the control is already in Ctrl.Controls, so the
				// designer is linked to a control that already has its parent.
				obj.SetDesigner(this,newctrl);
			}
			else
			{
                
                EPForm parentform = OwnerPage;
                // Here n is replaced by the page's own index for the child, which is unrelated to
                // the length of ctrlDesigners.
                n = parentform.AddChildPerformer(newObj);
                if (!this.ForLibrary)
                    parentform.designer.SelectShowNonUI(n);
			}


            this.performer.Changed = true;

            
		    clsEPDesignTools.addPerformer(newObj);
            return n;
		}

        /// <summary>
        /// Calls OnClosing depth-first on ctrl and every nested control that is a performer, with a
        /// parent before its children. Controls that aren't performers are passed through, but
        /// their children are still visited.
        /// </summary>
        private void onClosing(Control ctrl)
        {
            IPerformer p = ctrl as IPerformer;
            if(p!=null)
            {
                p.OnClosing();
            }

            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                onClosing(ctrl.Controls[i]);
            }
        }

        /// <summary>
        /// Tears down one child designer. The steps run in order: BeforeDeleted, OnClosing, closing
        /// of nested controls, removal from Ctrl.Controls, optional removal from the property list,
        /// detaching the performer, closing the selector windows, and finally the global delete
        /// notification. It returns early, doing nothing, when designer is null, has no owning
        /// form, or has no performer. It does not remove the designer from ctrlDesigners;
        /// DeleteSelectedControls does that.
        /// </summary>
        public void DeleteControl(clsControlDesigner designer, bool bPropertyOn)
        {
            if (designer==null)
                return;

            EPForm form=designer.Findform();
            if (form == null)
                return;

            IPerformer p=designer.performer;
            if (p != null)
            {
                IEPUIDesigner ui = p as IEPUIDesigner;
                if (ui != null)
                {
                    ui.BeforeDeleted();
                }

                try
                {
                    // An exception from OnClosing is reported and the deletion continues, so a
                    // failing performer still gets removed.
                    p.OnClosing();
                }
                catch (Exception ex)
                {
                    clsAppGlobals.NotifyException(this, ex);
                }
            }
            else
                return;


            // Nested controls are closed one by one; the control itself was already closed through
            // p.OnClosing above.
            for (int i = 0; i < designer.ctrl.Controls.Count; i++ )
            {
                onClosing(designer.ctrl.Controls[i]);
            }

            this.Ctrl.Controls.Remove(designer.ctrl);
            // bPropertyOn is true only when the property window is showing this page. In that case
            // the performer is also dropped from that window's list.
            if (bPropertyOn)
            {
                clsEPDesignTools.removePerformerFromPropertyList(p);
            }
            // Setting performer to null marks the designer as detached. The selector windows below
            // are then closed: the inner frmbox first, then frmSelector. Handles to disposed
            // windows are simply dropped.
            designer.performer = null;
            if(designer.frmSelector!=null)
            {
                if (designer.frmSelector.IsDisposed)
                    designer.frmSelector = null;
                else
                {
                    if (designer.frmSelector.frmbox != null)
                    {
                        if(designer.frmSelector.frmbox.IsDisposed)
                            designer.frmSelector.frmbox=null;
                        else
                        {
                            designer.frmSelector.frmbox.Close();
                        }
                        designer.frmSelector.frmbox=null;
                    }
                    designer.frmSelector.Close();
                    designer.frmSelector=null;
                }
                
            }
            // p is the local copy taken before performer was cleared, so the handler still
            // receives the deleted object.
            if (clsAppGlobals.OnDeleteComponent!=null)
                clsAppGlobals.OnDeleteComponent(form, p);
            
        }

        /// <summary>
        /// Depth-first search by performer ID. It returns this when its own performer matches,
        /// otherwise the first descendant designer that matches, or null. Unlike
        /// FindControlDesigner, it descends into every child, not only containers. It reads
        /// performer.ID directly, so performer must be non-null.
        /// </summary>
        public clsEPDesigner FindDesigner(int id)
        {
            clsEPDesigner designer=null;
            if (performer.ID == id)
                return this;
            if (ctrlDesigners != null)
            {
                for (int i = 0; i < ctrlDesigners.Length;i++ )
                {
                    designer = this.ctrlDesigners[i].FindDesigner(id);
                    if (designer != null)
                        break;
                }
            }
            return designer;
        }

        /// <summary>
        /// Searches the tree for the designer whose performer has the same ID as p. On success it
        /// sets container to the designer holding it and designer to the matching child, then
        /// returns true. On failure the ref arguments keep whatever the caller passed in. Children
        /// with no performer are skipped, and only containers are searched into.
        /// </summary>
        public bool FindControlDesigner(IPerformer p, ref clsEPDesigner container, ref clsControlDesigner designer)
        {
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < this.ctrlDesigners.Length; i++)
                {
                    if (this.ctrlDesigners[i].performer != null)
                    {
                        if (this.ctrlDesigners[i].performer.ID == p.ID)
                        {
                            container = this;
                            designer = ctrlDesigners[i];
                            return true;
                        }
                        else
                        {
                            if (this.ctrlDesigners[i].IsContainer())
                            {
                                if (this.ctrlDesigners[i].FindControlDesigner(p, ref container, ref designer))
                                    return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the Selected state of direct children only; nested containers keep their
        /// selections. Null slots are skipped.
        /// </summary>
        public void clearControlSelection() 
        {
            if(this.ctrlDesigners!=null)
            {
                for(int i=0;i<this.ctrlDesigners.Length;i++)
                {
                    if(this.ctrlDesigners[i]!=null)
                        this.ctrlDesigners[i].ClearSelection();
                }
            }
        }

        /// <summary>
        /// Recursive helper for setControlSelection. It marks the first child below ctrlContainer
        /// whose performer is p by reference, and returns true once found so that callers stop.
        /// Other selections are left untouched.
        /// </summary>
        private bool onSetControlSelection(clsControlDesigner ctrlContainer, IPerformer p)
        {
            bool ret = false;
            if (ctrlContainer.ctrlDesigners != null)
            {
                for (int i = 0; i < ctrlContainer.ctrlDesigners.Length; i++)
                {
                    if (ctrlContainer.ctrlDesigners[i].performer == p)
                    {
                        ctrlContainer.ctrlDesigners[i].Selected = true;
                        ret = true;
                        break;
                    }
                    else
                    {
                        if (ctrlContainer.ctrlDesigners[i].IsContainer())
                        {
                            ret = this.onSetControlSelection(ctrlContainer.ctrlDesigners[i], p);
                            if (ret)
                                break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Marks p as selected wherever it sits in the tree, matching by reference rather than by
        /// ID. Existing selections are not cleared. The loop returns at the first null slot, so
        /// children after it are not searched.
        /// </summary>
        public void setControlSelection(IPerformer p)
        {
            if(ctrlDesigners!=null)
            {
                bool ret=false;

                for(int i=0;i<this.ctrlDesigners.Length;i++)
                {
                    if (this.ctrlDesigners[i] == null)
                        return;
					if (ctrlDesigners[i].performer == p)
                    {
                        ctrlDesigners[i].Selected = true;
                        return;
                    }
                    else
                    {
                        if (ctrlDesigners[i].IsContainer())
                        {
                            ret = this.onSetControlSelection(ctrlDesigners[i], p);
                            if(ret)
                                break;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Moves the current mark to the first selected child that isn't current yet, then fires
		/// OnSelectionChange. If a null slot comes first, it returns without firing the event.
		/// </summary>
		public void shiftSelectedCurrent() {
			if(this.ctrlDesigners!=null) {
				for(int i=0;i<this.ctrlDesigners.Length;i++) {
					if(this.ctrlDesigners[i]==null) {
						return;
					}
					if(this.ctrlDesigners[i].Selected
						&& !this.ctrlDesigners[i].SelectedCurrent) {
						this.ctrlDesigners[i].SetSelectCurrent();
						break;
					}
				}
				this.OnSelectionChange();
			}
		}
	
		/// <summary>
		/// Handles key-down while designing. Left nudges the selected controls of the nearest
		/// unselected container by one. Alt+Ctrl+X opens the toolbox. On a page designer only,
		/// Ctrl+C and Ctrl+V run the global copy and paste handlers when they are set.
		/// </summary>
		public void designKeyDown(object sender,EPSTDEventArgs e)
		{
			// Parameters: 0 is the key, 1 is the Alt flag, 2 the Ctrl flag.
			EPKeyEventArgs ke=(EPKeyEventArgs)e;
			clsProperty p=ke.getParameterByIndex(0);
			Keys key=(Keys)p.getValue();
			if(key==Keys.Left)
			{
				// FindContainer skips a selected container, so the nudge applies to the level
				// whose children are selected rather than to the container itself.
				clsEPDesigner container=this.FindContainer();
				if(container!=null)
					container.MoveSelectedChildrenLeft(1);
				return;
			}
			else if(key==Keys.X)
			{
				p=ke.getParameterByIndex(1);
				if((bool)p.getValue())
				{
					p=ke.getParameterByIndex(2);
					if((bool)p.getValue())
					{
						//alt + ctrl + x
                        clsEPDesignTools.showToolbox(null, null);
                        return;
					}
				}
			}
            else if (this.performer is EPForm)
            {

                // Only reached for keys other than Left and X, and only when this designer belongs
                // to a page, so nested designers ignore copy and paste here.
                switch (key)
                {
                    case Keys.C:
                        p = ke.getParameterByIndex(2);
                        if ((bool)p.getValue())
                        {
                            //ctrl+C
                            if(clsAppGlobals.DoCopy!=null)
                                clsAppGlobals.DoCopy(null,null);
                        }
                        break;
                    case Keys.V:
                        p = ke.getParameterByIndex(2);
                        if ((bool)p.getValue())
                        {
                            //ctrl+V
                            if (clsAppGlobals.DoPaste != null)
                                clsAppGlobals.DoPaste(null, null);
                        }
                        break;

                }
            
            }
		}

        /// <summary>
        /// Removes every selected direct child. Each one is torn down through DeleteControl, and
        /// ctrlDesigners is rebuilt from the rest. The page-change notice and the Changed flag are
        /// set only when at least one child is selected. Both validation loops return at the first
        /// null slot; the second can do so after some children are already deleted.
        /// </summary>
        public void DeleteSelectedControls()
        {
            if(ctrlDesigners!=null)
            {
                int nNotSelectedCount=0;
                int i;
                for(i=0;i<ctrlDesigners.Length;i++)
                {
                    if(ctrlDesigners[i]==null)
                        return;
                    if(!ctrlDesigners[i].Selected)
                        nNotSelectedCount++;
                }
                // nNotSelectedCount is below the array length exactly when at least one child is
                // selected. With 4 children of which 2 are selected, it is 2, so the deletion goes
                // ahead.
                if(nNotSelectedCount<ctrlDesigners.Length)
                {
                    if(clsEPDesignTools.BeforePageChange!=null)
                    {
                        clsEPDesignTools.BeforePageChange(this.OwnerPage);
                    }

                    performer.Changed=true;

                    clsControlDesigner[] dv=new clsControlDesigner[nNotSelectedCount];
				    bool b = false;

				    int nNew;
				    // Removal from the property list is requested only while the property window
				    // shows this page, and the same flag is used for every deleted child.
				    if(clsEPDesignTools.PropertyOnShow && clsEPDesignTools.IsPerformerIn(OwnerPage))
				    {
					    b=true;
				    }
				    for(nNew=0,i=0;i<ctrlDesigners.Length;i++)
				    {
                        if(ctrlDesigners[i]==null)
                            return;

                        if (ctrlDesigners[i].Selected)
					    {
                            if(clsAppGlobals.BeforeDeleteChild!=null)
                            {
                                clsAppGlobals.BeforeDeleteChild(this.OwnerPage, ctrlDesigners[i].performer);
                            }
                            DeleteControl(ctrlDesigners[i], b);
                            

                            // The slot is nulled at once, so later passes over the half-rebuilt
                            // array don't reach the deleted designer.
                            ctrlDesigners[i] = null;

					    }
					    else
					    {
						    dv[nNew]=ctrlDesigners[i];
						    nNew++;
					    }
				    }

                    // Second pass over the survivors: only designers whose Ctrl is non-null are
                    // kept. With 2 survivors that both have controls, the array becomes length 2;
                    // with none, it becomes an empty array rather than null.
                    nNotSelectedCount = 0;
                    for (i = 0; i < dv.Length; i++)
                    {
                        if (dv[i].Ctrl != null)
                            nNotSelectedCount++;
                    }
                    if(nNotSelectedCount>0)
				    {
					    this.ctrlDesigners=new clsControlDesigner[nNotSelectedCount];
					    nNotSelectedCount=0;
					    for(i=0;i<dv.Length;i++)
					    {
						    if(dv[i].Ctrl!=null)
						    {
							    this.ctrlDesigners[nNotSelectedCount]=dv[i];
							    nNotSelectedCount++;
						    }
					    }
				    }
				    else
					    this.ctrlDesigners=new clsControlDesigner[0];
                    // All remaining children end up with no Selected or current mark, and then
                    // listeners are told the selection changed.
                    this.clearControlSelection();
				
                    this.clearSelectedCurrent();
                    this.OnSelectionChange();


                }

			
            }
        }

        /// <summary>
        /// Depth-first search below designParent for the first container that has a directly
        /// selected child. designParent.ctrlDesigners must be non-null; both callers check this
        /// before calling.
        /// </summary>
        private clsEPDesigner onFindContainerWithChildSelection(clsEPDesigner designParent)
        {
            clsEPDesigner container = null;
            for (int i = 0; i < designParent.ctrlDesigners.Length; i++)
            {
                if (designParent.ctrlDesigners[i].IsContainer())
                {
                    if (designParent.ctrlDesigners[i].hasSelection())
                    {
                        return designParent.ctrlDesigners[i];
                    }
                    else
                    {
                        if (designParent.ctrlDesigners[i].ctrlDesigners != null)
                        {
                            container = this.onFindContainerWithChildSelection(designParent.ctrlDesigners[i]);
                            if (container != null)
                                return container;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns this when one of its direct children is selected. Otherwise it returns the first
        /// container in the tree, searched depth-first, that has a directly selected child, or null
        /// if nothing is selected anywhere.
        /// </summary>
        public clsEPDesigner FindContainerWithChildSelection()
        {
            if (this.hasSelection())
            {
                return this;
            }
            else
            {
                if (this.ctrlDesigners != null)
                {
                    clsEPDesigner container = null;

                    for (int i = 0; i < this.ctrlDesigners.Length; i++)
                    {
                        if (this.ctrlDesigners[i].IsContainer())
                        {
                            if (ctrlDesigners[i].hasSelection())
                                return this.ctrlDesigners[i];
                            else
                            {
                                if (this.ctrlDesigners[i].ctrlDesigners != null)
                                {
                                    container = this.onFindContainerWithChildSelection(this.ctrlDesigners[i]);
                                    if (container != null)
                                        return container;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

		//find the container for this subcontrol , for keydown
		public clsEPDesigner FindContainer()
		{
			// A page-level designer that is a container always answers for itself. A container
			// control answers for itself only while it is not selected itself, so a selected
			// container defers to its parent and gets deleted or moved as a whole.
			if(this.IsContainer())
			{
                if (this is clsControlDesigner)
                {
                    if (!((clsControlDesigner)this).Selected)
                        return this;
                }
                else
                    return this;
			}
            // Reached when this is not a container or is a selected container control. The cast
            // means this must be a clsControlDesigner here. The call then climbs one level through
            // ParentDesigner and repeats the test.
            return ((clsControlDesigner)this).ParentDesigner.FindContainer();
		}

        /// <summary>
        /// Finds the EPForm that holds ctrl. FindForm returns the top-level Form, which may not be
        /// an EPForm when the page is embedded elsewhere. In that case the parents are walked until
        /// one is an EPForm or has an EPForm as its form. It returns null if none is found.
        /// </summary>
        public static EPForm Findform(Control ctrl)
        {
            EPForm frm = ctrl.FindForm() as EPForm;
            if (frm == null)
            {
                Control p = ctrl.Parent;
                while (frm == null && p != null)
                {
                    if (p is EPForm)
                        frm = p as EPForm;
                    else
                    {
                        frm = p.FindForm() as EPForm;
                        if (frm == null)
                            p = p.Parent;
                    }
                }
            }

            return frm;
        }

        /// <summary>
        /// Same search as the static overload, starting from this designer's Ctrl. It returns null
        /// when the performer isn't a Control.
        /// </summary>
        public EPForm Findform()
        {
            if (this.Ctrl == null)
                return null;
            EPForm frm=this.Ctrl.FindForm() as EPForm;
            if(frm==null)
            {
                Control p=this.Ctrl.Parent;
                while(frm==null && p!=null)
                {
                    if(p is EPForm)
                        frm=p as EPForm;
                    else
                    {
                        frm=p.FindForm() as EPForm;
                        if(frm==null)
                            p=p.Parent;
                    }
                }
            }

            return frm;
        }

        public void OnDelete(object sender, EventArgs e)
        {
            this.Delete();
        }

		/// <summary>
		/// Deletes the current selection at the level chosen by FindContainer, then tells that
		/// container's IEPUIDesigner which performer was deleted.
		/// </summary>
		public virtual void Delete()
		{
			// The performer is read before deletion because DeleteControl sets each deleted
			// designer's performer to null.
			IPerformer p=this.performer;
			clsEPDesigner designer=this.FindContainer();
			designer.DeleteSelectedControls();
            
			if(designer.performer is IEPUIDesigner)
			{
                ((IEPUIDesigner)designer.performer).OnItemDeleted(p);
			}
		}

		/// <summary>
		/// Handles key-up while designing. Delete removes the selection unless the performer
		/// implements IDesignKeyControl with AllowDelete false. Tab and the arrow keys move the
		/// selection to the page's ActiveControl. F4 opens the property window.
		/// </summary>
		public void designKeyUp(object sender,EPSTDEventArgs e)
		{
            if (e != null)
            {
                clsProperty p = e.getParameterByIndex(0);
                Keys key = (Keys)p.getValue();
                if (key == Keys.Delete)
                {
                    IDesignKeyControl def = this.performer as IDesignKeyControl;
                    if (def != null)
                    {
                        if (def.AllowDelete)
                        {
                            this.Delete();
                        }
                    }
                    else
                        this.Delete();
                    return;

                }
                else if (key == Keys.Tab
                    || key == Keys.Left || key == Keys.Right
                    || key == Keys.Up || key == Keys.Down)
                {
                    // Navigation clears both the Selected and current marks on direct children
                    // before the designer of the focused control is looked up.
                    this.clearControlSelection();
                    this.clearSelectedCurrent();

                    if (ctrlDesigners != null)
                    {
                        for (int i = 0; i < ctrlDesigners.Length; i++)
                        {
                            // Direct children are compared with the page's ActiveControl first;
                            // nested containers are searched through OnSelectActiveControl. A
                            // direct match selects the child and fires OnSelectionChange.
                            if (ctrlDesigners[i].ctrl == this.OwnerPage.ActiveControl)
                            {
                                ctrlDesigners[i].SetSelection();
                                this.OnSelectionChange();
                                return;
                            }
                            else
                            {
                                if (ctrlDesigners[i].IsContainer())
                                {
                                    if (ctrlDesigners[i].ctrlDesigners != null)
                                    {
                                        if (this.OnSelectActiveControl(ctrlDesigners[i]))
                                            return;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (key == Keys.F4)
                {
                    // When the property window isn't already holding this performer, ShowProperty
                    // registers the page and callbacks first; otherwise the window is only brought
                    // up.
                    if (!clsEPDesignTools.IsPerformerIn(this.performer))
                        this.ShowProperty();
                    else
                    {
                        clsEPDesignTools.showPropertyWindow();
                    }

                    this.OnSelectionChange();
                }
            }
		}

		/// <summary>
		/// Searches de's children, recursing into containers, for the designer of the page's
		/// ActiveControl. The match is selected, and OnSelectionChange is fired on the designer
		/// that directly holds it, not on this.
		/// </summary>
		private bool OnSelectActiveControl(clsEPDesigner de)
		{
			bool ret=false;
            for (int i = 0; i < de.ctrlDesigners.Length; i++)
            {
                if (de.ctrlDesigners[i].Ctrl == this.OwnerPage.ActiveControl)
                {
                    de.ctrlDesigners[i].SetSelection();
                    de.OnSelectionChange();

                    break;
                }
                else
                {
                    if (de.ctrlDesigners[i].IsContainer())
                    {
                        if (de.ctrlDesigners[i].ctrlDesigners != null)
                        {
                            ret = this.OnSelectActiveControl(de.ctrlDesigners[i]);
                            if (ret)
                                break;
                        }
                    }
                }
            }
			return ret;
		}

        /// <summary>
        /// Empty hook; subclasses override it to react after selection changes. Many methods here
        /// call it after changing Selected flags.
        /// </summary>
        public virtual void OnSelectionChange()
        {
        }

        /// <summary>
        /// Callback registered by ShowProperty for selection changes made in the property window.
        /// The direct child whose control is e.Performer becomes selected, and every other direct
        /// child is cleared, so exactly one child stays selected when a match exists.
        /// </summary>
        public void designSelectChange(object sender,SelectChangeEventArgs e)
		{
			if(clsEPDesignTools.PropertyOnShow)
			{
				clsEPDesignTools.removeMultiSelection();
			}
            if (ctrlDesigners != null)
			{
				for(int i=0;i<ctrlDesigners.Length;i++)
				{
                    if ((IPerformer)ctrlDesigners[i].ctrl == e.Performer)
                    {
                        ctrlDesigners[i].SetSelection();
                    }
					else
					{
                        ctrlDesigners[i].ClearSelection();
					}
				}
			}
		}

		/// <summary>
		/// Redraws the selection markers of every selected direct child when the property window
		/// asks for a refresh.
		/// </summary>
		public void OnRequestRefreshSelect(object sender,EventArgs e)
		{
            if (ctrlDesigners != null)
			{
                for (int i = 0; i < ctrlDesigners.Length; i++)
				{
                    if (ctrlDesigners[i].Selected)
					{
                        ctrlDesigners[i].ShowSelection();
					}
				}
			}
		}

		/// <summary>
		/// Registers the owning page with the property window, along with the two callbacks above,
		/// shows the window, and then records the page as the property owner.
		/// </summary>
		public void ShowProperty()
		{
            clsEPDesignTools. setPropertyWindow(this.OwnerPage, true);
			clsEPDesignTools.setCallback(new EPSelectChangeEvent(this.designSelectChange),new EventHandler(this.OnRequestRefreshSelect));
            clsEPDesignTools.showPropertyWindow();
            clsEPDesignTools.objPropertyOwner = OwnerPage;
		}

		/// <summary>
		/// Shows the selected direct children in the property window. It returns -1 without doing
		/// anything when the window isn't showing; otherwise it returns the selected count. One
		/// selection shows that performer, adding it to the list first when showPerformer returns
		/// false. Several selections build a collection started by the current child.
		/// </summary>
		public int ShowPropertiesSelectedControls()
		{
			int n=-1;
            if (clsEPDesignTools.PropertyOnShow)
			{
                clsEPDesignTools.removeMultiSelection();
                if (!clsEPDesignTools.IsPerformerIn(this.OwnerPage))
				{

                    this.ShowProperty(); 
				
				}
				n=this.getSelectedCount();
				if(n==0)
					return n;
				if(n==1)
				{
					for(int i=0;i<ctrlDesigners.Length;i++)
					{
						if(ctrlDesigners[i].Selected)
						{
							if(clsEPDesignTools.showPerformer((IPerformer)ctrlDesigners[i].ctrl))
							{
								return n;
							}
							else
							{
								clsEPDesignTools.addPerformer((IPerformer)ctrlDesigners[i].ctrl);
								clsEPDesignTools.showPerformer((IPerformer)ctrlDesigners[i].ctrl);
								break;
							}
						}
					}
					return n;
				}
				// With 3 selected and the child at index 2 marked current, index 2 starts the
				// collection, indexes 0 and 1 are added after it, and finishSetAPcollect ends it.
				// Without a current child no collection is built, but the count is still returned.
				if(n>1)
				{
					int i;
					int iShow=-1;
					for(i=0;i<ctrlDesigners.Length;i++)
					{
						if(ctrlDesigners[i].SelectedCurrent)
						{
							clsEPDesignTools.beginSetAPcollect((IPerformer)ctrlDesigners[i].ctrl);
							iShow=i;
							break;
						}
					
					}
					if(iShow>=0)
					{
						for(i=0;i<ctrlDesigners.Length;i++)
						{
							if(i!=iShow && ctrlDesigners[i].Selected)
							{
								clsEPDesignTools.addToAPcollect((IPerformer)ctrlDesigners[i].ctrl);
							}
						}
						clsEPDesignTools.finishSetAPcollect();
					}
					return n;
				}
			}
			return n;
		}

        /// <summary>
        /// Library version of ShowPropertiesSelectedControls, reporting through OnDesignerSelected
        /// instead of the property window. Several selections raise MultiPleStart for the current
        /// child, Multiple for each other selected child, and MultipleEnd with a null designer.
        /// With no handler attached, it only returns the count.
        /// </summary>
        public int ShowPropertiesSelectedControlsLib()
        {
            int n = -1;

            n = this.getSelectedCount();
            if (this.OnDesignerSelected == null)
                return n;
            if (n == 0)
                return n;
            if (n == 1)
            {
                for (int i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i].Selected)
                    {
                        OnDesignerSelected(ctrlDesigners[i], enumDesignSelectionType.Single);
                        break;
                    }
                }
                return n;
            }
            if (n > 1)
            {
                int i;
                int iShow = -1;
                for (i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i].SelectedCurrent)
                    {

                        OnDesignerSelected(ctrlDesigners[i], enumDesignSelectionType.MultiPleStart);
                        iShow = i;
                        break;
                    }

                }
                if (iShow >= 0)
                {
                    for (i = 0; i < ctrlDesigners.Length; i++)
                    {
                        if (i != iShow && ctrlDesigners[i].Selected)
                        {
                            OnDesignerSelected(ctrlDesigners[i], enumDesignSelectionType.Multiple);
                        }
                    }
                    OnDesignerSelected(null, enumDesignSelectionType.MultipleEnd);
                }
                return n;
            }

            return n;
        }

        public void FireOnSelect(clsEPDesigner designer, enumDesignSelectionType tp)
        {
            if (OnDesignerSelected != null)
                OnDesignerSelected(designer, tp);
        }

        /// <summary>
        /// Switches this designer and every nested designer to library mode, attaching eh at each
        /// level so that a selection anywhere in the tree reaches the same handler.
        /// </summary>
        public void SetForLib(fnNotifySelection eh)
        {
            OnDesignerSelected += eh;
            this.ForLibrary = true;
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < this.ctrlDesigners.Length; i++)
                {
                    this.ctrlDesigners[i].SetForLib(eh);
                }

            }
        }

        /// <summary>
        /// Counts selected direct children only; nested selections are not included.
        /// </summary>
        public int getSelectedCount()
        {
            int n = 0;
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < this.ctrlDesigners.Length; i++)
                {
                    if (this.ctrlDesigners[i].Selected)
                        n++;
                }
            }

            return n;
        }

        /// <summary>
        /// Returns the performers of the selected direct children in array order, or null when none
        /// are selected. The lock is taken on this designer, the same object ShiftContainer locks.
        /// </summary>
        public IPerformer[] getSelectedControls()
        {
            IPerformer[] pr = null;
            lock (this)
            {
                int n = this.getSelectedCount();
                if (n > 0)
                {
                    pr = new IPerformer[n];
                    int j = 0;
                    for (int i = 0; i < ctrlDesigners.Length; i++)
                    {
                        if (ctrlDesigners[i].Selected)
                        {
                            pr[j] = ctrlDesigners[i].ctrl as IPerformer;
                            j++;
                        }
                    }
                }
            }
            return pr;
        }
        /// <summary>
        /// Same as getSelectedControls, except that when nothing is selected at this level the
        /// search goes through the children. It returns the first child subtree's non-null result,
        /// or null.
        /// </summary>
        public IPerformer[] getSelectedControlsWithSub()
        {
            IPerformer[] pr = null;
            lock (this)
            {
                int n = this.getSelectedCount();
                if (n > 0)
                {
                    pr = new IPerformer[n];
                    int j = 0;
                    for (int i = 0; i < ctrlDesigners.Length; i++)
                    {
                        if (ctrlDesigners[i].Selected)
                        {
                            pr[j] = ctrlDesigners[i].ctrl as IPerformer;
                            j++;
                        }
                    }
                }
                else if (this.ctrlDesigners != null)
                {
                    for (int i = 0; i < ctrlDesigners.Length; i++)
                    {
                        pr = this.ctrlDesigners[i].getSelectedControlsWithSub();
                        if (pr != null)
                            break;
                    }
                }
            }
            return pr;
        }

        /// <summary>
        /// Removes the current mark from every direct child. Nested containers keep theirs.
        /// </summary>
        public virtual void clearSelectedCurrent()
        {
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < this.ctrlDesigners.Length; i++)
                {
                    if (this.ctrlDesigners[i] != null)
                        this.ctrlDesigners[i].ClearSelectCurrent();
                }
            }
        }

        /// <summary>
        /// True when any direct child is selected; null slots are skipped.
        /// </summary>
        public bool hasSelection() {
			if(ctrlDesigners!=null) {
                for (int i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i] != null)
                    {
                        if (ctrlDesigners[i].Selected)
                            return true;
                    }
                }
			}
			return false;
		}

        /// <summary>
        /// Returns the largest performer ID among all descendants, or 0 when there are none; this
        /// designer's own ID is not included. A null designer or null performer pops a message box
        /// and is skipped, and the scan continues.
        /// </summary>
        public int MaxSubControlID()
        {
            int i = 0;
            if (this.ctrlDesigners != null)
            {
                for (int j = 0; j < ctrlDesigners.Length; j++)
                {
                    if (this.ctrlDesigners[j] != null)
                    {
                        if (ctrlDesigners[j].performer != null)
                        {
                            if (ctrlDesigners[j].performer.ID > i)
                            {
                                i = ctrlDesigners[j].performer.ID;
                            }
                            if (ctrlDesigners[j].ctrlDesigners != null)
                            {
                                int k=ctrlDesigners[j].MaxSubControlID();
                                if (k > i)
                                {
                                    i = k;
                                }
                            }
                        }
                        else
                            MessageBox.Show("Performer in Designer is null");
                    }
                    else
                        MessageBox.Show("Designer is null");
                }
            }

            return i;
        }

        /// <summary>
        /// True when any descendant at any depth is selected. It recurses into every child that has
        /// children, not only containers.
        /// </summary>
        public bool hasSelectionWithSub()
        {
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < this.ctrlDesigners.Length; i++)
                {
                    if (this.ctrlDesigners[i] != null)
                    {
                        if (this.ctrlDesigners[i].Selected)
                            return true;
                        else if (this.ctrlDesigners[i].ctrlDesigners != null)
                        {
                            if (this.ctrlDesigners[i].hasSelectionWithSub())
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True once a second selected direct child is found; it stops counting at 2.
        /// </summary>
        public bool multipleSelection()
        {
            int n = 0;
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < this.ctrlDesigners.Length; i++)
                {
                    if (this.ctrlDesigners[i] != null)
                    {
                        if (this.ctrlDesigners[i].Selected)
                        {
                            n++;
                            if (n > 1)
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Spreads the selected direct children evenly across their horizontal span, in order of
        /// their Left edges. It needs at least 3 selected children. The span runs from the smallest
        /// Left to the largest right edge, and the step is span divided by count. Example: Lefts
        /// 10, 50 and 200, the last 40 wide, give a span from 10 to 240 and a step of 230/3, about
        /// 76.67, which Convert.ToInt32 rounds to 77, so the Lefts become 10, 87 and 164.
        /// </summary>
        public void AdjustSubControlsH(object sender, EventArgs e)
        {
            if (this.ctrlDesigners != null)
            {
                int nSel = this.getSelectedCount();
                if (nSel > 2)
                {
                    int nLeft = 6800, nRight=0;
                    int i;
                    for (i = 0; i < ctrlDesigners.Length; i++)
                    {
                        if (ctrlDesigners[i] != null)
                        {
                            if (ctrlDesigners[i].Selected)
                            {

                                if (nLeft > ctrlDesigners[i].Ctrl.Left)
                                    nLeft = ctrlDesigners[i].Ctrl.Left;
                                if (nRight < ctrlDesigners[i].Ctrl.Left + ctrlDesigners[i].Ctrl.Width)
                                    nRight = ctrlDesigners[i].Ctrl.Left + ctrlDesigners[i].Ctrl.Width;
                            }
                        }
                    }

                    if (nRight > nLeft)
                    {
                        double dblSize = nSel;
                        dblSize = (nRight - nLeft) / dblSize;
                        // A step of 2 pixels or less leaves the controls where they are.
                        if (dblSize > 2)
                        {
                            int nNext=nLeft;
                            int nnNext=Convert.ToInt32(dblSize);
                            // The controls are placed in the order of their Left edges, so none
                            // passes another.
                            clsControlDesigner[] order = (clsControlDesigner[])ctrlDesigners.Clone();
                            // Sorts a copy so that ctrlDesigners keeps its order. Null slots are
                            // keyed as 0 and skipped in the loop. Only Left is changed; widths
                            // stay the same.
                            Array.Sort(Array.ConvertAll(order, d => d == null ? 0 : d.Ctrl.Left), order);
                            for (i = 0; i < order.Length; i++)
                            {
                                if (order[i] != null)
                                {
                                    if (order[i].Selected)
                                    {
                                        order[i].Ctrl.Left = nNext;
                                        nNext+=nnNext;
                                    }
                                }
                            }
                        }


                    }
                }
            }

        }

        /// <summary>
        /// Vertical counterpart of AdjustSubControlsH, using Top and Height instead. Example: Tops
        /// 0, 30 and 100, the last 20 high, give a span of 120 and a step of 40, so the Tops become
        /// 0, 40 and 80.
        /// </summary>
        public void AdjustSubControlsV(object sender, EventArgs e)
        {
            if (this.ctrlDesigners != null)
            {
                int nSel = this.getSelectedCount();
                if (nSel > 2)
                {
                    int nTop = 6800, nBottom = 0;
                    int i;
                    for (i = 0; i < ctrlDesigners.Length; i++)
                    {
                        if (ctrlDesigners[i] != null)
                        {
                            if (ctrlDesigners[i].Selected)
                            {

                                if (nTop > ctrlDesigners[i].Ctrl.Top)
                                    nTop = ctrlDesigners[i].Ctrl.Top;
                                if (nBottom < ctrlDesigners[i].Ctrl.Top + ctrlDesigners[i].Ctrl.Height)
                                    nBottom = ctrlDesigners[i].Ctrl.Top + ctrlDesigners[i].Ctrl.Height;
                            }
                        }
                    }

                    if (nBottom > nTop)
                    {
                        double dblSize = nSel;
                        dblSize = (nBottom - nTop) / dblSize;
                        if (dblSize > 2)
                        {
                            int nNext = nTop;
                            int nnNext = Convert.ToInt32(dblSize);
                            // The controls are placed in the order of their Top edges, so none
                            // passes another.
                            clsControlDesigner[] order = (clsControlDesigner[])ctrlDesigners.Clone();
                            Array.Sort(Array.ConvertAll(order, d => d == null ? 0 : d.Ctrl.Top), order);
                            for (i = 0; i < order.Length; i++)
                            {
                                if (order[i] != null)
                                {
                                    if (order[i].Selected)
                                    {
                                        order[i].Ctrl.Top = nNext;
                                        nNext += nnNext;
                                    }
                                }
                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Moves every selected direct child from this designer to newContainer. Each child's
        /// control and selector window are re-parented and its ParentDesigner is updated. The moved
        /// designers are appended after newContainer's existing ones, and this array is compacted.
        /// Locks are taken on this first, then on newContainer. ctrlDesigners must be non-null.
        /// </summary>
        public void ShiftContainer(clsEPDesigner newContainer)
        {
            lock (this)
            {
                lock (newContainer)
                {
                    Control oldparent = this.Ctrl;
                    Control newparent = newContainer.Ctrl;

                    int nSeln = 0;
                    for (int i = 0; i < ctrlDesigners.Length; i++)
                    {
                        if (ctrlDesigners[i].Selected)
                        {
                            Control c1 = ctrlDesigners[i].Ctrl;
                            // Remove and Add leave the control's Location as it was, so it is now
                            // read relative to the new parent.
                            oldparent.Controls.Remove(c1);
                            newparent.Controls.Add(c1);
                            ctrlDesigners[i].frmSelector.Parent = newparent;
                            ctrlDesigners[i].ParentDesigner = newContainer;
                            nSeln++;
                        }
                    }
                    int nc;
                    if (newContainer.ctrlDesigners == null)
                        nc = nSeln;
                    else
                        nc = nSeln + newContainer.ctrlDesigners.Length;

                    // Example: newContainer holds 3 and 2 of this designer's 5 children are
                    // selected. The new array has 5 slots, the old 3 stay at indexes 0 to 2, and
                    // the moved 2 go at 3 and 4 in their original order.
                    clsControlDesigner[] newDesigners = new clsControlDesigner[nc];
                    if (newContainer.ctrlDesigners != null)
                    {
                        for (int i = 0; i < newContainer.ctrlDesigners.Length; i++)
                            newDesigners[i] = newContainer.ctrlDesigners[i];
                    }
                    int nNew = 0;
                    if (newContainer.ctrlDesigners != null)
                        nNew = newContainer.ctrlDesigners.Length;
                    for (int i = 0; i < ctrlDesigners.Length; i++)
                    {
                        if (ctrlDesigners[i].Selected)
                        {
                            newDesigners[nNew] = ctrlDesigners[i];
                            nNew++;
                        }
                    }

                    newContainer.ctrlDesigners = newDesigners;

                    // If every child was moved, this designer has no children left and the array
                    // becomes null; otherwise it is rebuilt with the unselected children only, for
                    // example 5 children minus 2 moved gives length 3.
                    if (nSeln >= ctrlDesigners.Length)
                        ctrlDesigners = null;
                    else
                    {
                        nNew = 0;
                        nc = ctrlDesigners.Length - nSeln;
                        newDesigners = new clsControlDesigner[nc];
                        for (int i = 0; i < ctrlDesigners.Length; i++)
                        {
                            if (ctrlDesigners[i].Selected)
                                ctrlDesigners[i] = null;
                            else
                            {
                                newDesigners[nNew] = ctrlDesigners[i];
                                nNew++;
                            }
                        }
                        ctrlDesigners = newDesigners;
                    }
                }
            }
        }

        /// <summary>
        /// Prepares a group drag. Each selected child's box gets a HandlerMove bound to its own
        /// OnMove, subscribed to fbox.OnMoveBox so that moving fbox moves them all. startBox(x, y)
        /// begins each follower's box, except the caller's box, which is already being dragged.
        /// clearMove must later remove these subscriptions.
        /// </summary>
        public void setupMove(int x, int y, FRMbox fbox,clsEPDesigner caller)
        {
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i].Selected)
                    {
                        ctrlDesigners[i].frmSelector.frmbox.HandlerMove = new MoveBox(ctrlDesigners[i].frmSelector.frmbox.OnMove);
                        fbox.OnMoveBox += ctrlDesigners[i].frmSelector.frmbox.HandlerMove;
                        if(caller!=ctrlDesigners[i])
                           ctrlDesigners[i].frmSelector.startBox(x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Ends a group move. Every selected child except the current one applies its box bounds to
        /// its control through OnCtrlMoveSizeFinish. The container's IEPUIDesigner is told about
        /// each moved child, and each moved child that is an IEPUIDesigner is told with null. The
        /// page is then refreshed once.
        /// </summary>
        public void FinishMove(enumMoveType moveType)
        {
            int i;

            IEPUIDesigner ui = performer as IEPUIDesigner;

            if (this.ctrlDesigners != null)
            {
                for (i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i] != null)
                    {
                        if (ctrlDesigners[i].Selected && !ctrlDesigners[i].SelectedCurrent)
                        {
                            
                            int newLeft = ctrlDesigners[i].frmSelector.frmbox.Left;
                            int newTop = ctrlDesigners[i].frmSelector.frmbox.Top;
                            int newWidth = ctrlDesigners[i].frmSelector.frmbox.Width;
                            int newHeight = ctrlDesigners[i].frmSelector.frmbox.Height;

                            ctrlDesigners[i].frmSelector.OnCtrlMoveSizeFinish(this, new EventArgsSizing(newLeft, newTop, newWidth, newHeight, moveType,false));

                            if(ui!=null)
                                ui.OnMoved(ctrlDesigners[i].performer);

                            IEPUIDesigner uc=ctrlDesigners[i].performer as IEPUIDesigner;
                            if (uc != null)
                                uc.OnMoved(null);
                        }
                    }
                }
                this.OwnerPage.Refresh();
            }
        }

        /// <summary>
        /// Reverses setupMove: every selected child's HandlerMove is unsubscribed from fbox and
        /// cleared. Children with a missing or disposed selector or box are skipped, so this can
        /// run after some windows have closed.
        /// </summary>
        public void clearMove(FRMbox fbox)
        {
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i]!=null
                        && ctrlDesigners[i].Selected
                        && ctrlDesigners[i].frmSelector !=null
                        && !ctrlDesigners[i].frmSelector.IsDisposed
                        && ctrlDesigners[i].frmSelector.frmbox != null
                        && !ctrlDesigners[i].frmSelector.frmbox.IsDisposed
                        && ctrlDesigners[i].frmSelector.frmbox.HandlerMove != null)
                    {
                        fbox.OnMoveBox -= ctrlDesigners[i].frmSelector.frmbox.HandlerMove;
                        ctrlDesigners[i].frmSelector.frmbox.HandlerMove=null;
                    }
                }
            }
        }

        /// <summary>
        /// Ends a group resize in the same way as FinishMove, applying each non-current selected
        /// box through OnCtrlReSizeFinish. It always passes enumMoveType.Follower rather than
        /// moveType, and it does not refresh the page.
        /// </summary>
        public void FinishSizing(enumMoveType moveType)
        {
            int i;

            IEPUIDesigner ui = performer as IEPUIDesigner;

            if (this.ctrlDesigners != null)
            {
                for (i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i] != null)
                    {
                        if (ctrlDesigners[i].Selected && !ctrlDesigners[i].SelectedCurrent)
                        {

                            int newLeft = ctrlDesigners[i].frmSelector.frmbox.Left;
                            int newTop = ctrlDesigners[i].frmSelector.frmbox.Top;
                            int newWidth = ctrlDesigners[i].frmSelector.frmbox.Width;
                            int newHeight = ctrlDesigners[i].frmSelector.frmbox.Height;

                            ctrlDesigners[i].frmSelector.OnCtrlReSizeFinish(this, 
                                new EventArgsSizing(newLeft, newTop, newWidth, newHeight,enumMoveType.Follower,false));
                            if(ui!=null)
                                ui.OnResized(ctrlDesigners[i].performer);

                            IEPUIDesigner uc = ctrlDesigners[i].performer as IEPUIDesigner;
                            if (uc != null)
                                uc.OnResized(null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses setupReSizing for selected children. It unsubscribes and clears each
        /// HandlerSize; every selected child must still have a frmSelector.
        /// </summary>
        public void clearReSizing(frmCtrlSelect frm)
        {
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i].Selected && ctrlDesigners[i].frmSelector.HandlerSize != null)
                    {
                        frm.OnSizeBox -= ctrlDesigners[i].frmSelector.HandlerSize;
                        ctrlDesigners[i].frmSelector.HandlerSize = null;
                    }
                }
            }
        }

        /// <summary>
        /// Prepares a group resize from the corner named by tp. Each selected child's selector gets
        /// the matching sizeLT, sizeRT, sizeRB or sizeLB handler, subscribed to frm.OnSizeBox. Any
        /// other type leaves the handler null and nothing is subscribed. startBox(0, 0) is called
        /// for every selected child either way.
        /// </summary>
        public void setupReSizing(EPSIZINGTYPE tp, frmCtrlSelect frm)
        {
            if (this.ctrlDesigners != null)
            {
                for (int i = 0; i < ctrlDesigners.Length; i++)
                {
                    if (ctrlDesigners[i].Selected)
                    {
                        switch (tp)
                        {
                            case EPSIZINGTYPE.UPLEFT:
                                ctrlDesigners[i].frmSelector.HandlerSize = new SizeBox(ctrlDesigners[i].frmSelector.sizeLT);
                                break;
                            case EPSIZINGTYPE.UPRIGHT:
                                ctrlDesigners[i].frmSelector.HandlerSize = new SizeBox(ctrlDesigners[i].frmSelector.sizeRT);
                                break;
                            case EPSIZINGTYPE.LOWRIGHT:
                                ctrlDesigners[i].frmSelector.HandlerSize = new SizeBox(ctrlDesigners[i].frmSelector.sizeRB);
                                break;
                            case EPSIZINGTYPE.LOWLEFT:
                                ctrlDesigners[i].frmSelector.HandlerSize = new SizeBox(ctrlDesigners[i].frmSelector.sizeLB);
                                break;
                            default:
                                ctrlDesigners[i].frmSelector.HandlerSize=null;
                                break;
                        }
                        if (ctrlDesigners[i].frmSelector.HandlerSize != null)
                        {
                            frm.OnSizeBox += ctrlDesigners[i].frmSelector.HandlerSize;
                        }
                        ctrlDesigners[i].frmSelector.startBox(0, 0);
                    }
                }
            }
        }

    }
}
