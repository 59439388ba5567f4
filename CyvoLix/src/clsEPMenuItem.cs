using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// One item of a menu performer, with its sub-items. Each item is also an event of the
	/// performer, with the item's ID as event ID: clicking the item at run time runs its task.
	/// </summary>
	[Serializable]
	public class clsEPMenuItem : ISerializable
	{
		int nID;
		string sName = "";
		string sText = "";
		string sDesc = "";
		clsEPMenuItem[] subItems = null;
		clsEPEvent objEvent;
		/// <summary>
		/// The flat position and the depth of the item, written by the searches of
		/// clsMenuPerformer when they find it.
		/// </summary>
		public int index = 0;
		public int level = 0;

		public clsEPMenuItem(int id)
		{
			nID = id;
			objEvent = new clsEPEvent(id);
		}
		public int ID
		{
			get { return nID; }
		}
		/// <summary>
		/// The name of the item as an event.
		/// </summary>
		public string Name
		{
			get { return sName; }
			set { sName = value == null ? "" : value; }
		}
		/// <summary>
		/// The caption shown in the menu; "-" gives a separator.
		/// </summary>
		public string Text
		{
			get { return sText; }
		}
		public void SetText(string text)
		{
			sText = text == null ? "" : text;
		}
		public string Description
		{
			get { return sDesc; }
			set { sDesc = value == null ? "" : value; }
		}
		public int Count
		{
			get { return subItems == null ? 0 : subItems.Length; }
		}
		public clsEPMenuItem[] SubItems
		{
			get { return subItems; }
		}
		public IEvent EventObject
		{
			get { return objEvent; }
		}
		public void AddSubItem(clsEPMenuItem item)
		{
			int n = Count;
			clsEPMenuItem[] a = new clsEPMenuItem[n + 1];
			for (int i = 0; i < n; i++)
				a[i] = subItems[i];
			a[n] = item;
			subItems = a;
		}
		/// <summary>
		/// Adds a menu item for this item, holding the menu items of its sub-items, to items.
		/// </summary>
		public void CreateMenus(Menu.MenuItemCollection items)
		{
			MenuItem mi = new MenuItem(sText.Length > 0 ? sText : sName);
			mi.Click += new EventHandler(mi_Click);
			items.Add(mi);
			for (int i = 0; i < Count; i++)
				subItems[i].CreateMenus(mi.MenuItems);
		}
		private void mi_Click(object sender, EventArgs e)
		{
			objEvent.epHandler(this, e);
		}
		public override string ToString()
		{
			return sName;
		}

		#region ISerializable
		/// <summary>
		/// Saves the item, the task of its event and the sub-items.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ID", nID);
			info.AddValue("Name", sName);
			info.AddValue("Text", sText);
			info.AddValue("Desc", sDesc);
			info.AddValue("Task", objEvent.getBaseEvent().getTask(), typeof(clsTask));
			int n = Count;
			info.AddValue("count", n);
			for (int i = 0; i < n; i++)
				info.AddValue("s" + i.ToString(), subItems[i], typeof(clsEPMenuItem));
		}
		protected clsEPMenuItem(SerializationInfo info, StreamingContext context)
		{
			nID = info.GetInt32("ID");
			objEvent = new clsEPEvent(nID);
			sName = info.GetString("Name");
			sText = info.GetString("Text");
			sDesc = info.GetString("Desc");
			objEvent.getBaseEvent().setTask((clsTask)info.GetValue("Task", typeof(clsTask)));
			int n = info.GetInt32("count");
			if (n > 0)
			{
				subItems = new clsEPMenuItem[n];
				for (int i = 0; i < n; i++)
					subItems[i] = (clsEPMenuItem)info.GetValue("s" + i.ToString(), typeof(clsEPMenuItem));
			}
		}
		#endregion
	}
}
