/*
 * Builds and displays the graph that connects events to actions on a map. MapObject icons are
 * draggable PictureBoxes, and each one holds EventLinkMap entries. Each EventLinkMap roots an
 * EventLinkDest tree, which LoadActionOwner builds from a task's entries. Entries whose nMethodID
 * is -100 become nested EventLinkDest nodes that are expanded recursively. Other entries become
 * EventLinkDestAction leaves, each numbered from a shared counter. Nodes from the task's second
 * range are marked IsElse, and MapDestList keeps one EventLinkLine per firing event.
 */
namespace EP
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using CyvoLix;
	//========================================================================================================
	/// <summary>
	/// This class keep the objects that interconnect each other through event-action mechanism
	/// </summary>
	public class MapDestList: ArrayList
	{
		public MapDestList()
		{
		}
		/// <summary>
		/// Returns the index of an existing line with the same firer ParentID, firer ID and EventID
		/// instead of adding a second one. Anything that is not an EventLinkLine throws. Example:
		/// if a line for ParentID 3, ID 5, event 2 sits at index 1, adding another such line
		/// returns 1 and the list is unchanged.
		/// </summary>
		public override int Add(object value)
		{
			if (value is EventLinkLine)
			{
				EventLinkLine vvalue = value as EventLinkLine;
				int nLen = this.Count;
				for(int i=0; i<nLen; i++)
				{
					EventLinkLine llink = this[i] as EventLinkLine;
					// Stored lines with a null eventSource are skipped. LinkedAct is not compared,
					// so a second line for the same event but a different action is not added.
					if (llink.eventSource != null && llink.eventSource.EventFirer.ParentID == vvalue.eventSource.EventFirer.ParentID && llink.eventSource.EventFirer.ID == vvalue.eventSource.EventFirer.ID && llink.eventSource.EventID == vvalue.eventSource.EventID)
						return i;
				}
				return base.Add(value);
			}
			throw new Exception("Invalid map link destination");
		}
	}
	/// <summary>
	/// This class keeps one destination to map an event-action
	/// </summary>
	public class EventLinkDest
	{
		/// <summary>
		/// This is the task whose entries LoadActionOwner expands into Actions. Actions stays null
		/// until that call.
		/// </summary>
		public clsTask		objContainerTask=null;
		public EventLinkMap	LinkSource = null;
		public EventLinkDest[]	Actions = null;
		/// <summary>
		/// This is true for nodes built from the task's second entry range, the one indexed with
		/// true.
		/// </summary>
		public bool IsElse = false;
		//----------------------------------------
		public EventLinkDest(EventLinkMap source, clsTask task)
		{
			this.LinkSource = source;
			objContainerTask = task;
		}
		//----------------------------------------
		public override string ToString()
		{
			string ret = "";
			if (objContainerTask != null)
				ret = objContainerTask.sTaskName;
			return ret;
		}
		//----------------------------------------
		public virtual void LoadActionOwner()
		{
			// With no container task nothing is built, and Actions stays null.
			if (objContainerTask == null)
				return;
			int cnt1 = objContainerTask.Count1;
			int cnt2 = objContainerTask.Count2;
			// The first range fills slots 0 to cnt1-1 and the second range follows it. Example:
			// with cnt1=2 and cnt2=3 there are five slots, and second-range entry j=1 lands in
			// slot 3. A -100 entry with a null objTask leaves its slot null.
			this.Actions = new EventLinkDest[cnt1 + cnt2];
			for (int j = 0; j < cnt1; j++)
			{
				if (objContainerTask[j,false].nMethodID == -100)
				{
					if (objContainerTask[j,false].objTask != null)
					{
						//- find if there is loop
						bool bFound = false;
						// Walks the ancestor chain above the sub-task, looking for a task whose
						// nTaskID equals the entry's nID. If one is found, the node is still
						// created but not expanded, which stops endless recursion on cyclic
						// references.
						for(clsTask tk = objContainerTask[j,false].objTask.ParentTask; tk!=null; tk = tk.ParentTask)
						{
							if (tk.nTaskID == objContainerTask[j,false].nID && objContainerTask[j,false].nMethodID == -100)
							{
								bFound = true;
								break;
							}
						}
						// The parent is set only when it is unset, so the first container to reach
						// a sub-task becomes its parent, and later ancestor walks follow that
						// chain.
						if (objContainerTask[j,false].objTask.ParentTask == null)
							objContainerTask[j,false].objTask.ParentTask = this.objContainerTask;
						this.Actions[j] = new EventLinkDest(this.LinkSource, objContainerTask[j,false].objTask);
						if (bFound == false)
							this.Actions[j].LoadActionOwner();
					}
				}
				else
				{
					// The leaf keeps this node's container task, and the entry itself goes into
					// objAction.
					this.Actions[j] = new EventLinkDestAction(this.LinkSource, this.objContainerTask);
					((EventLinkDestAction)this.Actions[j]).objAction = objContainerTask[j,false];
				}
			}
			for (int j = 0; j < cnt2; j++)
			{
				if (objContainerTask[j, true].nMethodID == -100)
				{
					if (objContainerTask[j, true].objTask != null)
					{
						//- find if there is loop
						bool bFound = false;
						for(clsTask tk = objContainerTask[j, true].objTask.ParentTask; tk!=null; tk = tk.ParentTask)
						{
							if (tk.nTaskID == objContainerTask[j, true].nID && objContainerTask[j, true].nMethodID == -100)
							{
								bFound = true;
								break;
							}
						}
						if (objContainerTask[j, true].objTask.ParentTask == null)
							objContainerTask[j, true].objTask.ParentTask = this.objContainerTask;
						this.Actions[j + cnt1] = new EventLinkDest(this.LinkSource, objContainerTask[j, true].objTask);
						if (bFound == false)
							this.Actions[j + cnt1].LoadActionOwner();
						// The flag is set after the recursive expansion and marks only this node,
						// not its children.
						this.Actions[j + cnt1].IsElse = true;
					}
				}
				else
				{
					this.Actions[j + cnt1] = new EventLinkDestAction(this.LinkSource, this.objContainerTask);
					((EventLinkDestAction)this.Actions[j + cnt1]).objAction = objContainerTask[j, true];
					this.Actions[j + cnt1].IsElse = true;
				}
			}
		}
	}
	//========================================================================================================
	/// <summary>
	/// This class keeps the destination action
	/// </summary>
	public class EventLinkDestAction: EventLinkDest
	{
		public clsAction		objAction = null;
		public MapObject		ActionOwner = null;
		/// <summary>
		/// This counter is shared by every instance and never reset, so IDs start at 1 and keep
		/// growing across rebuilds of the map.
		/// </summary>
		protected static int	nMaxID = 1;
		protected int			nID = 0;
		//----------------------------------------
		public EventLinkDestAction(EventLinkMap source, clsTask task): base(source, task)
		{
			this.nID = EventLinkDestAction.nMaxID;
			EventLinkDestAction.nMaxID++;
		}
		//----------------------------------------
		public int ID
		{
			get { return this.nID; }
		}
		//----------------------------------------
		public override string ToString()
		{
			string ret = "";
			// Produces "InstanceName::actionName" when an owner with a performer is set. Otherwise
			// it gives just the action name, or an empty string.
			if (ActionOwner != null && ActionOwner.Performer != null)
				ret += ActionOwner.Performer.InstanceName + "::";
			if (objAction != null)
				ret += objAction.sName;
			return ret;
		}
	}
	//========================================================================================================
	/// <summary>
	/// This class keeps the destination which is at the end of task
	/// </summary>
	public class EventLinkDestEnd: EventLinkDest
	{
		/// <summary>
		/// This node marks where a task ends. Its LoadActionOwner override builds nothing, so
		/// Actions stays null.
		/// </summary>
		public EventLinkDestEnd(EventLinkMap source, clsTask task): base(source, task)
		{
		}
		//----------------------------------------
		public override void LoadActionOwner()
		{
			//- do nothing, this is the end node
		}
	}
	//========================================================================================================
	/// <summary>
	/// This class keeps the link between two objects
	/// </summary>
	public class EventLinkLine
	{
		public EventLinkMap		eventSource = null;
		public EventLinkDestAction		LinkedAct =null;
		//------------------------------------
		public EventLinkLine(EventLinkMap eventSrc, EventLinkDestAction act)
		{
			eventSource = eventSrc;
			LinkedAct = act;
		}
	}
	//========================================================================================================
	/// <summary>
	/// This class keeps the linked info for event map
	/// </summary>
	public class EventLinkMap
	{
		public int		EventID		= 0;
		public int		ActionID	= 0;
		public bool		IsAction	= true;
		public IPerformer		EventFirer	= null;
		public MapObject		LinkSource = null;
		/// <summary>
		/// This is the root of the destination tree expanded by LoadActionOwner.
		/// </summary>
		public EventLinkDest	LinkedObjs = null;
		public string	sEventName = "";
		//------------------------------
		public EventLinkMap(){}
		//------------------------------
		public override string ToString()
		{
			return this.sEventName;
		}
		//------------------------------
		public void LoadActionOwner()
		{
			if (LinkedObjs != null)
				LinkedObjs.LoadActionOwner();
		}
	}
	//========================================================================================================
	/// <summary>
	/// This class takes care of each object's map info
	/// </summary>
	public class MapObject: PictureBox
	{
		public IPerformer		Performer=null;
		public int				PageID=0;
		public int				ControlID=0;
		public bool				ForPage = false;
		/// <summary>
		/// A value of -1 means the object does not belong to a page. The ParentID setter keeps
		/// ForPage false for -1 and true for any other value.
		/// </summary>
		protected int			nParentID = -1;
		public string			ObjName = "";
		public EventHandler		OnLocationChange = null;
		private int X1=0,Y1=0;
		public EventLinkMap[]	Links = null;
		//======================================
		public MapObject()
		{
			this.Cursor = Cursors.Hand;
			this.SizeMode = PictureBoxSizeMode.AutoSize;
			this.Width = 32;
			this.Height = 32;
		}
		//======================================
		public int ParentID
		{
			get {return this.nParentID; }
			set { this.nParentID = value; this.ForPage = (this.nParentID==-1?false:true);}
		}
		//======================================
		public void AddLink(EventLinkMap link)
		{
			// Grows the array by exactly one slot per call, copying the old entries. Example: with
			// two links, a three-slot array is made and the new link goes to index 2.
			int idx = 0;
			if (this.Links == null)
			{
				this.Links = new EventLinkMap[1];
			}
			else
			{
				idx = this.Links.Length;
				EventLinkMap[] newLinks = new EventLinkMap[idx + 1];
				for (int i = 0; i < idx; i++)
				{
					newLinks[i] = this.Links[i];
				}
				this.Links = newLinks;
			}
			this.Links[idx] = link;
		}
		//======================================
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// Stores the grab offset inside the icon, which OnMouseMove uses while dragging.
			this.X1 = e.X;
			this.Y1 = e.Y;
			frmMap parentForm = this.Parent as frmMap;
			if (parentForm != null && e.Button == MouseButtons.Right && !parentForm.IsDisposed)
			{
				parentForm.createMenu(this).Show(this, new Point(e.X, e.Y));
			}
		}
		//======================================
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.Parent != null && e.Button == MouseButtons.Left)
			{
				int parentWidth = this.Parent.Width;
				int parentHeight = this.Parent.Height;
				// Keeps the grabbed point under the cursor. Example: with Left 100, X1 10 and e.X
				// 25, nLeft is 115.
				int nLeft = this.Left + e.X - this.X1;
				int nTop = this.Top + e.Y - this.Y1;
				base.OnMouseMove (e);
				// Each axis is checked on its own. A position at 0 or less, or past the parent's
				// size, leaves that coordinate unchanged while the other one still moves.
				if (nLeft > 0 && nLeft < parentWidth)
					this.Left = nLeft;
				if (nTop > 0 && nTop < parentHeight)
					this.Top = nTop;
			}
		}
		//=======================================
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			// Fires on every mouse release, including right clicks and clicks without movement.
			// The parent is then refreshed so the icons and their names are redrawn.
			if (this.OnLocationChange != null)
				this.OnLocationChange(this, e);
			if (this.Parent != null)
				this.Parent.Refresh();
		}
		//=======================================
		public void DrawName(PaintEventArgs e)
		{
			// Draws the name just below the icon on the caller's Graphics in the parent's font, so
			// it needs a parent and is meant for the parent's paint handler.
			e.Graphics.DrawString(ObjName, this.Parent.Font, Brushes.Black, this.Left, this.Top + this.Height);
		}
	}
}
