/*
 * Draws an application map as a form: one MapObject icon per project page is placed on the client
 * area below a tree view, and mapLinks holds and paints the lines between icons. loadData builds
 * the icons, then makePageLinks attaches an EventLinkMap to each icon for every performer event
 * that has a task, and locateActionOwners resolves each action's owner icon and asks mapLinks for
 * a line between the two. OwnerPageID -1 marks the whole-project map, and any other value limits
 * the work to one page. Clicking a line highlights it and lists its events and actions in the tree
 * view. Dragging the picSep bar resizes the tree and shifts the icons by the same amount.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CyvoLix;

namespace EP
{
	/// <summary>
	/// Summary description for frmMap.
	/// </summary>
	public partial class frmMap : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.TreeView treeView1;
		protected System.Windows.Forms.PictureBox picSep;
		private System.Windows.Forms.ImageList imageList1;

		/// <summary>
		/// Next free slot for an icon with no usable saved position; setObjLocation advances it and
		/// loadData resets it to (10, 30).
		/// </summary>
		protected int x0 = 10, y0 = 30;
		/// <summary>
		/// Y0 is the mouse Y inside picSep when it was pressed; dy holds the separator's top at
		/// drag start and, after mouse up, the distance it moved.
		/// </summary>
		private int Y0 = 0, dy = 0;
		protected MapLinkList mapLinks = new MapLinkList();
		/// <summary>
		/// -1 means the map covers every page; RestoreSize sets a page ID.
		/// </summary>
		protected int OwnerPageID = -1;
		/// <summary>
		/// Registry section for the saved layout, built as "Map" plus the page ID, so the default
		/// equals what a page ID of -1 gives, and page 7 gives "Map7".
		/// </summary>
		protected string key = "Map-1";

		public frmMap()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Makes sure the table read by GetMapObjPos and written by SaveMapObjLocation exists
			// before any icon is placed.
			frmMain.objMainForm.objPrj.CheckAddMapTable();

			mapLinks.OnLinkObjMouseDown  += new EventHandler(mapLinks_OnLinkObjMouseDown);
		}

		public int MapPageID
		{
			get { return OwnerPageID; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMap));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.picSep = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(512, 80);
			this.treeView1.TabIndex = 0;
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// picSep
			// 
			this.picSep.BackColor = System.Drawing.SystemColors.GrayText;
			this.picSep.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.picSep.Location = new System.Drawing.Point(0, 80);
			this.picSep.Name = "picSep";
			this.picSep.Size = new System.Drawing.Size(336, 3);
			this.picSep.TabIndex = 1;
			this.picSep.TabStop = false;
			this.picSep.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSep_MouseUp);
			this.picSep.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSep_MouseMove);
			this.picSep.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSep_MouseDown);
			// 
			// frmMap
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.AutoScrollMargin = new System.Drawing.Size(30, 30);
			this.AutoScrollMinSize = new System.Drawing.Size(3, 3);
			this.ClientSize = new System.Drawing.Size(512, 297);
			this.Controls.Add(this.picSep);
			this.Controls.Add(this.treeView1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMap";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Application Map";
			this.Resize += new System.EventHandler(this.frmMap_Resize);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmMap_MouseDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMap_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Names and link lines are drawn after the base paint, so they appear over the form
		/// background.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			for(int i=0; i<this.Controls.Count; i++)
			{
				MapObject obj = this.Controls[i] as MapObject;
				if(obj != null)
				{
					obj.DrawName(e);
				}
			}

			mapLinks.OnPaint(e);
		}

		/// <summary>
		/// Sets the page this map belongs to, and with it the registry key that frmMap_Closing
		/// later writes to, then applies the saved layout.
		/// </summary>
		public void RestoreSize(int nPageID)
		{
			OwnerPageID = nPageID;
			key = "Map" + OwnerPageID.ToString();

			EPAppReg reg = new EPAppReg(key);
			int treeHeight =  reg.GetRegValueInt("TreeHeight");
			int mLeft = reg.GetRegValueInt("Left");
			int mTop  = reg.GetRegValueInt("Top");
			int width  = reg.GetRegValueInt("Width");
			int height = reg.GetRegValueInt("Height");
			// A zero height becomes 30, and a height that would fill the client area is cut to a
			// third, e.g. 400 in a 297-high client becomes 99.
			if(treeHeight == 0)
				treeHeight = 30;
			else if(treeHeight >= this.ClientSize.Height)
				treeHeight = this.ClientSize.Height/3;

			this.treeView1.Height = treeHeight;
			this.picSep.Top = treeHeight;
			// The saved position and size are applied only if all four values lie inside the
			// primary screen; otherwise the designer size and centred start stay.
			if(width > 0 && width < Screen.PrimaryScreen.Bounds.Width 
				&& height > 0 && height < Screen.PrimaryScreen.Bounds.Height
				&& mTop >= 0 && mTop < Screen.PrimaryScreen.Bounds.Height 
				&& mLeft >= 0 && mLeft < Screen.PrimaryScreen.Bounds.Width)
			{
				this.Location = new Point(mLeft, mTop);
				this.Size = new System.Drawing.Size(width, height);
			}
		}

		/// <summary>
		/// Returns the first icon with the given page ID, or null. On a page map, an icon of the
		/// owner page must also match ControlID, while icons of other pages match on page alone.
		/// </summary>
		protected virtual MapObject findLinkedPage(int pageID, int ControlID)
		{
			for(int i=0; i<this.Controls.Count; i++)
			{
				MapObject obj = this.Controls[i] as MapObject;
				if(obj != null && obj.PageID == pageID)
				{
					if(OwnerPageID == -1)
					{
						return obj;
					}
					if(obj.PageID == OwnerPageID)
					{
						if(obj.ControlID == ControlID)
						{
							return obj;
						}
					}
					else
					{
						return obj;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Recursive half of the walk: action entries get their ActionOwner resolved and recorded
		/// on a line from obj to that owner, and other entries are groups whose Actions are walked
		/// with the same obj and map.
		/// </summary>
		protected void locateActionOwners(MapObject obj, EventLinkMap map, EventLinkDest destTask)
		{
			if(destTask != null && destTask.Actions != null)
			{
				EventLinkDestAction EventDest;
				for(int i1=0; i1<destTask.Actions.Length; i1++)
				{
					if(destTask.Actions[i1] is EventLinkDestAction)
					{
						EventDest = destTask.Actions[i1] as EventLinkDestAction;
						if(EventDest.objAction != null)
						{
							EventDest.ActionOwner = findLinkedPage(EventDest.objAction.nPageID, EventDest.objAction.nPerformerID);
							if(EventDest.ActionOwner != null)
							{
								LinkLine line = mapLinks.CreateMapItem(this, obj, EventDest.ActionOwner);
								if(line != null)
								{
									line.destList.Add(new EventLinkLine(map, EventDest));
								}
							}
						}
					}
					else
					{
						locateActionOwners(obj, map, destTask.Actions[i1]);
					}
				}
			}
		}

		/// <summary>
		/// Top-level walk over every qualifying icon's links; it handles each link's direct actions
		/// itself and hands nested groups to the overload above.
		/// </summary>
		protected void locateActionOwners()
		{
			for(int i=0; i<this.Controls.Count; i++)
			{
				MapObject obj = this.Controls[i] as MapObject;
				if(obj != null)
				{
					// && binds tighter than ||, so on a page map this accepts icons with a
					// non-zero ControlID or icons of the owner page.
					if(OwnerPageID == -1 || OwnerPageID != -1 && obj.ControlID != 0 || OwnerPageID == obj.PageID)
					{
						if(obj.Links != null)
						{
							for(int i1=0; i1<obj.Links.Length; i1++)
							{
								if(obj.Links[i1].LinkedObjs != null && obj.Links[i1].LinkedObjs.Actions != null)
								{
									EventLinkDestAction EventDest;
									for(int i2=0; i2<obj.Links[i1].LinkedObjs.Actions.Length; i2++)
									{
										if(obj.Links[i1].LinkedObjs.Actions[i2] is EventLinkDestAction)
										{
											EventDest = obj.Links[i1].LinkedObjs.Actions[i2] as EventLinkDestAction;
											if(EventDest.objAction != null)
											{
												EventDest.ActionOwner = findLinkedPage(EventDest.objAction.nPageID, EventDest.objAction.nPerformerID);
												if(EventDest.ActionOwner != null)
												{
													// CreateMapItem may return null, and one line can
													// collect several event-action entries when several
													// actions join the same two icons.
													LinkLine line = mapLinks.CreateMapItem(this, obj, EventDest.ActionOwner);
													if(line != null)
													{
														line.destList.Add(new EventLinkLine(obj.Links[i1], EventDest));
													}
												}
											}
										}
										else
										{
											locateActionOwners(obj, obj.Links[i1], obj.Links[i1].LinkedObjs.Actions[i2]);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For an event that has a task, adds to caller a link whose name reads "Instance.Event -
		/// Task". A multi-event is then walked so each non-null sub-event adds its own link to the
		/// same caller.
		/// </summary>
		protected void makeControlLinks(IPerformer p, IEvent e, MapObject caller)
		{
			clsTask task = e.getBaseEvent().getTask();
			if(task != null)
			{
				EventLinkMap map = new EventLinkMap();
				map.LinkSource = caller;
				map.EventFirer = p;
				map.EventID = e.ID;
				map.LinkedObjs = new EventLinkDest(map, task);
				map.ActionID = task.nTaskID;
				map.sEventName = p.InstanceName + "." + p.getEventNameByID(e.ID) +
					" - " + task.sTaskName;
				map.LoadActionOwner();
				caller.AddLink(map);
			}

			clsMultiEvent mEvents = e as clsMultiEvent;
			if(mEvents != null)
			{
				for( int i=0; i<mEvents.Count; i++)
				{
					if(mEvents[i] != null)
					{
						makeControlLinks(p, mEvents[i], caller);
					}
				}
			}
		}

		/// <summary>
		/// Adds links for each non-null event of p; on the whole-project map it also walks child
		/// controls that are performers, crediting all their links to the caller icon.
		/// </summary>
		protected void makeControlLinks(IPerformer p, MapObject caller)
		{
			int i;
			IEvent one_event;

			int count = p.getEventCount();
			for(i=0; i<count; i++)
			{
				one_event = p.getEventByIndex(i);
				if(one_event == null)
					continue;

				makeControlLinks(p, one_event, caller);
			}

			if(OwnerPageID == -1)
			{
				Control container = p as Control;
				if(container != null)
				{
					for(i=0; i<container.Controls.Count; i++)
					{
						IPerformer child = container.Controls[i] as IPerformer;
						if(child != null)
						{
							makeControlLinks(child, caller);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds links for each qualifying icon's performer; on the whole-project map the children
		/// of an EPForm, or of a clsApp, are added to the same icon.
		/// </summary>
		protected void makePageLinks()
		{
			for(int i=0; i<this.Controls.Count; i++)
			{
				MapObject obj = this.Controls[i] as MapObject;
				if(obj != null)
				{
					if(OwnerPageID == -1 || OwnerPageID == obj.PageID)
					{
						makeControlLinks(obj.Performer, obj);

						if(OwnerPageID == -1)
						{
							EPForm ep = obj.Performer as EPForm;
							if(ep != null)
							{
								if(ep.Children != null)
								{
									for(int j=0; j<ep.Children.Length; j++)
									{
										makeControlLinks(ep.Children[j], obj);
									}
								}
							}
							else
							{
								clsApp app = obj.Performer as clsApp;
								if(app != null)
								{
									int count = app.ControlCount;
									for(int n=0; n<count; n++)
									{
										makeControlLinks(app.GetChild(n), obj);
									}
								}
							}
						}
					}
				}
			}
		}

		protected void onObjLocationChange(object sender, EventArgs e)
		{
			MapObject obj = sender as MapObject;
			if(obj != null)
			{
				frmMain.objMainForm.objPrj.SaveMapObjLocation(obj);
			}
		}

		protected virtual void setObjLocation(MapObject obj)
		{
			int x, y;
			frmMain.objMainForm.objPrj.GetMapObjPos(obj.PageID, obj.ControlID, out x, out y);
			// A saved position is kept only inside 0..6000 on x and from the tree's bottom to 6000
			// on y. Otherwise the icon takes the next slot: from x0 10, slots step 80 across, and
			// once x0 passes the client width (490 then 570 in a 512-wide client) it wraps to 30
			// and y0 drops 60.
			if(x < 0 || x > 6000 || y < this.treeView1.Height || y > 6000)
			{
				if(this.y0 < this.treeView1.Height)
					this.y0 = this.treeView1.Height;
				x = this.x0;
				y = this.y0;
				x0 += 80;
				if(x0 > this.ClientSize.Width)
				{
					x0 = 30;
					y0 += 60;
				}
			}
			obj.Left = x;
			obj.Top = y;
		}

		/// <summary>
		/// Saves the layout under key, then clears the main form's reference to this map so that it
		/// can be reopened.
		/// </summary>
		private void frmMap_Closing(object sender, CancelEventArgs e)
		{
			EPAppReg reg = new EPAppReg(key);
			reg.SetRegValue("TreeHeight", treeView1.Height);
			reg.SetRegValue("Left", this.Location.X);
			reg.SetRegValue("Top", this.Location.Y);
			reg.SetRegValue("Width", this.Size.Width);
			reg.SetRegValue("Height", this.Size.Height);

			if(OwnerPageID == -1)
			{
				frmMain.objMap = null;
				return;
			}
			if(frmMain.pageMaps != null)
			{
				// Disposed entries met before the match are cleared as well; the search stops at
				// the first entry for this page.
				for(int i=0; i<frmMain.pageMaps.Length; i++)
				{
					if(frmMain.pageMaps[i] != null)
					{
						if(frmMain.pageMaps[i].IsDisposed)
						{
							frmMain.pageMaps[i] = null;
						}
						else if(OwnerPageID == frmMain.pageMaps[i].MapPageID)
						{
							frmMain.pageMaps[i] = null;
							break;
						}
					}
				}
			}
		}

		private void frmMap_Resize(object sender, System.EventArgs e)
		{
			// Keeps a 3-pixel margin at the right of the bar and tree.
			this.picSep.Width = this.ClientSize.Width - 3;
			this.treeView1.Width = this.ClientSize.Width - 3;
		}

		private void picSep_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Y0 = e.Y;
			dy = this.picSep.Top;
		}

		/// <summary>
		/// The first move with the left button takes capture and notes the start top. Later moves
		/// shift the bar by the pointer's offset from where it was grabbed, keeping it strictly
		/// inside the client height, and the tree height follows.
		/// </summary>
		private void picSep_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				if(picSep.Capture)
				{
					int t = picSep.Top + e.Y - Y0;
					if(t>0 && t<this.ClientSize.Height)
					{
						picSep.Top = t;
						adjustHeight();
					}
				}
				else
				{
					picSep.Capture = true;
					dy = this.picSep.Top;
				}
			}
		}

		/// <summary>
		/// Moves every icon by the separator's net move and stores each new position.
		/// </summary>
		private void adjustObjHeights()
		{
			for(int i=0; i<this.Controls.Count; i++)
			{
				MapObject obj = this.Controls[i] as MapObject;
				if(obj != null)
				{
					obj.Top = obj.Top + dy;
					frmMain.objMainForm.objPrj.SaveMapObjLocation(obj);
				}
			}
		}

		private void adjustHeight()
		{
			treeView1.Height = picSep.Top;
		}

		/// <summary>
		/// dy turns into the net move, e.g. 80 to 120 gives 40, so icons move down 40. A zero move
		/// changes and saves nothing.
		/// </summary>
		private void picSep_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			picSep.Capture = false;
			dy = picSep.Top - dy;
			if(dy != 0)
			{
				adjustObjHeights();
				this.Invalidate();
			}
		}

		private void mapLinks_OnLinkObjMouseDown(object sender, EventArgs e)
		{
			LinkLine line = sender as LinkLine;
			if(line != null)
			{
				onLinkItemMouseDown(line);
			}
		}

		/// <summary>
		/// Only one line stays highlighted at a time.
		/// </summary>
		private void onLinkItemMouseDown(LinkLine line)
		{
			mapLinks.ClearHighlight();
			line.Highlighted = true;
			showItemEvents(line);
		}

		/// <summary>
		/// Rebuilds the tree with one root per event on the line, each followed by the actions of
		/// its container task. The subtree is skipped when the task has exactly one action whose
		/// nMethodID is not -100.
		/// </summary>
		private void showItemEvents(LinkLine line)
		{
			this.treeView1.SuspendLayout();
			treeView1.Nodes.Clear();

			int count = line.destList.Count;
			for(int i=0; i<count; i++)
			{
				EventLinkLine svItem = line.destList[i] as EventLinkLine;

				TreeNode tn = new TreeNode(svItem.eventSource.ToString());
				tn.Tag = svItem;
				tn.ImageIndex = 0;
				tn.SelectedImageIndex = 0;
				treeView1.Nodes.Add(tn);

				if(svItem.eventSource.LinkedObjs != null && svItem.eventSource.LinkedObjs.objContainerTask != null
					&& svItem.eventSource.LinkedObjs.objContainerTask.objActions != null)
				{
					bool bAddChild = true;
					if(svItem.eventSource.LinkedObjs.objContainerTask.objActions.Length == 1
						&& svItem.eventSource.LinkedObjs.objContainerTask.objActions[0].nMethodID != -100)
					{
						bAddChild = false;
					}
					if(bAddChild)
					{
						showItemEvents(line, svItem.eventSource.LinkedObjs, tn.Nodes);
					}
				}
			}
			this.treeView1.ResumeLayout();
		}

		private void frmMap_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// The boxed 0 is not a MapObject, so the background menu offers only the reload
				// entry.
				createMenu(0).Show(this, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// The zoom entry appears only for a MapObject, which travels in the item's data to zoomIn
		/// as the sender.
		/// </summary>
		public ContextMenu createMenu(object data)
		{
			ContextMenu menu = new ContextMenu();
			if(data != null && data is MapObject)
			{
				MenuItemObject menuZoom = new MenuItemObject(frmMain.objUIText.GetText(frmMain.objUIMenu, 59));
				menuZoom.data = data;
				menuZoom.Click += new System.EventHandler(zoomIn);
				menu.MenuItems.Add(menuZoom);
			}

			MenuItem menuReload = new MenuItem(frmMain.objUIText.GetText(frmMain.objUIMenu, 60));
			menuReload.Click += new System.EventHandler(reLoad);
			menu.MenuItems.Add(menuReload);

			return menu;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			LinkLine line = mapLinks.HitTest(e.X, e.Y);
			if(line != null)
			{
				this.Cursor = Cursors.Hand;
			}
			else
			{
				this.Cursor = Cursors.Default;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			LinkLine line = mapLinks.HitTest(e.X, e.Y);
			if(line != null)
			{
				onLinkItemMouseDown(line);
			}
		}

		/// <summary>
		/// Adds one node per destination. Actions get image 3 for an else branch or 1 otherwise,
		/// and a yellow background when their owner is the line's end icon; groups get image 2 and
		/// their actions below them.
		/// </summary>
		private void showItemEvents(LinkLine line, EventLinkDest LinkedObj, TreeNodeCollection ndParent)
		{
			if(LinkedObj != null)
			{
				TreeNode tn = new TreeNode(LinkedObj.ToString());
				tn.Tag = LinkedObj;
				ndParent.Add(tn);

				if(LinkedObj is EventLinkDestAction)
				{
					if(LinkedObj.IsElse)
					{
						tn.SelectedImageIndex = 3;
						tn.ImageIndex = 3;
					}
					else
					{
						tn.SelectedImageIndex = 1;
						tn.ImageIndex = 1;
					}
					if(line.objEnd == ((EventLinkDestAction)LinkedObj).ActionOwner)
					{
						tn.BackColor = Color.Yellow;
					}
				}
				else
				{
					tn.SelectedImageIndex = 2;
					tn.ImageIndex = 2;

					if(LinkedObj.Actions != null)
					{
						for(int i=0; i<LinkedObj.Actions.Length; i++)
						{
							showItemEvents(line, LinkedObj.Actions[i], tn.Nodes);
						}
					}
				}
			}
		}

		private void zoomIn(object sender, System.EventArgs e)
		{
			frmMain.objMainForm.ShowPageMap(sender, e);
		}

		/// <summary>
		/// An icon for each page of the project, then the links of the events of the pages and
		/// their performers to the objects their actions run on.
		/// </summary>
		public virtual void loadData()
		{
			// Clears the links and resets the placement slots; any icons already on the form stay,
			// which is why reLoad removes them first.
			mapLinks.Clear();
			x0 = 10;
			y0 = 30;
			foreach(object[] r in frmMain.objMainForm.objPrj.GetPages())
			{
				EPForm page = frmMain.objMainForm.GetPage(Convert.ToInt32(r[0]));
				if(page != null)
				{
					MapObject obj = new MapObject();
					obj.PageID = ((Iepid)page).ID;
					obj.Performer = page;
					obj.Image = ((Iepid)page).ImageIcon;
					obj.ObjName = ((Iepid)page).InstanceName;
					this.setObjLocation(obj);
					this.Controls.Add(obj);
					obj.OnLocationChange += new EventHandler(this.onObjLocationChange);
				}
			}
			// Links must exist before locateActionOwners walks obj.Links to resolve their owners.
			makePageLinks();
			locateActionOwners();
			this.Invalidate();
		}

		/// <summary>
		/// Removes the icons one at a time, restarting the scan after each removal because RemoveAt
		/// shifts later indices, then rebuilds the map; the tree and separator stay.
		/// </summary>
		private void reLoad(object sender, System.EventArgs e)
		{
			treeView1.Nodes.Clear();
			bool cont = true;
			while(cont)
			{
				cont = false;
				for(int i=0; i<this.Controls.Count; i++)
				{
					MapObject obj = this.Controls[i] as MapObject;
					if(obj != null)
					{
						this.Controls.RemoveAt(i);
						cont = true;
						break;
					}
				}
			}
			loadData();
		}
	}
}
