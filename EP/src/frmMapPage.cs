/*
 * Lays out the map for one page. loadData resets the layout counters and creates a MapObject for
 * the page and for every IPerformer found depth-first through its nested Controls. It then adds
 * the page's Children and builds links and action owners. setObjLocation uses the position saved
 * in the project when that position is plausible. Otherwise the page icon (ControlID 0) goes into
 * a narrow left column and control icons into a wider grid to its right, spaced 60 pixels apart.
 */
namespace EP
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using CyvoLix;
	//========================================================================================================
	/// <summary>
	/// This class is used to map events/actions of a page and its controls.
	/// </summary>
	public class frmMapPage : EP.frmMap
	{
		/// <summary>
		/// These are the x limits at which the page column and the control grid wrap to a new row.
		/// </summary>
		private int PagePanelSize = 100;
		private int ControlPanelSize = 600;
		private int ControlX = 120;
		private int ControlY = 30;
		//=====================================
		public frmMapPage()
		{
		}
		//=====================================
		private void loadData(IPerformer performer)
		{
			if (performer != null)
			{
				MapObject obj = new MapObject();
				obj.PageID = performer.ParentID;
				obj.Image = performer.ImageIcon;
				obj.ControlID = performer.ID;
				obj.ObjName = performer.InstanceName;
				// Setting ParentID to the mapped page also makes ForPage true unless the page ID
				// is -1.
				obj.ParentID = MapPageID;
				this.setObjLocation(obj);
				obj.Performer = performer;
				this.Controls.Add(obj);
				obj.Visible = true;
				obj.OnLocationChange += new EventHandler(this.onObjLocationChange);
				Control ctrl = performer as Control;
				if (ctrl != null)
				{
					for(int i=0; i<ctrl.Controls.Count; i++)
					{
						IPerformer perf = ctrl.Controls[i] as IPerformer;
						if (perf != null)
							this.loadData(perf);
					}
				}
			}
		}
		//=====================================
		/// <summary>
		/// An icon for the page and each of its performers (those without a window too), then the
		/// links of their events.
		/// </summary>
		public override void loadData()
		{
			// Resetting the counters makes every reload lay unsaved icons out on the same grid.
			mapLinks.Clear();
			x0 = 10;
			y0 = 30;
			ControlX = 120;
			ControlY = 30;
			EPForm page = frmMain.objMainForm.GetPage(MapPageID);
			this.loadData(page);
			for(int i=0; page.Children != null && i<page.Children.Length; i++)
			{
				this.loadData(page.Children[i]);
			}
			makePageLinks();
			locateActionOwners();
			this.Invalidate();
		}
		//=====================================
		protected override void setObjLocation(MapObject obj)
		{
			int x, y;
			frmMain.objMainForm.objPrj.GetMapObjPos(obj.ParentID, obj.PageID, obj.ControlID, out x, out y);
			// A saved position is rejected when x is outside 0 to 6000, when y exceeds 6000, or
			// when y-10 lies above the tree view's bottom, where the icon would be hidden.
			if (x < 0 || x > 6000 || y - 10 < this.treeView1.Height || y > 6000)
			{
				if (this.y0 < this.treeView1.Height)
					this.y0 = this.treeView1.Height;
				if (this.ControlY < this.treeView1.Height)
					this.ControlY = this.treeView1.Height;
				if (obj.ControlID == 0)
				{
					x = this.x0;
					y = this.y0;
					// Example: x0 goes from 10 to 70 to 130, and since 130 exceeds 100 it wraps to
					// 10 on the next row. The page column therefore holds two icons per row.
					this.x0+= 60;
					if (this.x0 > this.PagePanelSize)
					{
						this.x0 = 10;
						this.y0 += 60;
					}
				}
				else
				{
					x = this.ControlX;
					y = this.ControlY;
					this.ControlX+= 60;
					// Example: ControlX runs 120, 180 and so on up to 600, then 660 exceeds 600
					// and wraps to 110. The first row holds nine icons.
					if (this.ControlX > this.ControlPanelSize)
					{
						this.ControlX = this.PagePanelSize + 10;
						this.ControlY += 60;
					}
				}
			}
			obj.Left = x;
			obj.Top = y;
		}
	}
}
