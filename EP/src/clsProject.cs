using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CyvoLix;

namespace EP
{
	/// <summary>
	/// A project, kept in one database file: its pages (each saved as its bytes), the actions
	/// made from the performers' methods, the tasks that group actions and other tasks, and the
	/// positions of the objects on the maps.
	/// </summary>
	public class clsProject
	{
		private ADODB db;
		public string FileName;

		public clsProject(string file)
		{
			FileName = file;
			db = new ADODB(file);
			db.ExecuteSQL("CREATE TABLE IF NOT EXISTS Pages (PageID INTEGER PRIMARY KEY, PageName TEXT, Data BLOB)");
			db.ExecuteSQL("CREATE TABLE IF NOT EXISTS Actions (ActionID INTEGER PRIMARY KEY, ActionName TEXT, PageID INTEGER, PerformerID INTEGER, Data BLOB)");
			db.ExecuteSQL("CREATE TABLE IF NOT EXISTS Tasks (TaskID INTEGER PRIMARY KEY, TaskName TEXT)");
			db.ExecuteSQL("CREATE TABLE IF NOT EXISTS TaskItems (TaskID INTEGER, Seq INTEGER, IsTask INTEGER, ItemID INTEGER)");
		}
		public string Name
		{
			get { return Path.GetFileNameWithoutExtension(FileName); }
		}
		private static byte[] ToBytes(object obj)
		{
			MemoryStream ms = new MemoryStream();
			new BinaryFormatter().Serialize(ms, obj);
			return ms.ToArray();
		}
		private static object FromBytes(object data)
		{
			byte[] bs = data as byte[];
			return bs == null ? null : new BinaryFormatter().Deserialize(new MemoryStream(bs));
		}

		#region pages
		/// <summary>
		/// The IDs and names of the pages, in the order they were made.
		/// </summary>
		public List<object[]> GetPages()
		{
			return db.GetRows("SELECT PageID, PageName FROM Pages ORDER BY PageID");
		}
		public int NewPage(string name)
		{
			return db.Insert("INSERT INTO Pages (PageName) VALUES (@p0)", name);
		}
		public void SavePage(EPForm page)
		{
			db.ExecuteSQL("UPDATE Pages SET PageName=@p0, Data=@p1 WHERE PageID=@p2", ((Iepid)page).InstanceName, page.CopyToMem(), ((Iepid)page).ID);
		}
		/// <summary>
		/// A new object of the saved page; a page never saved is a new empty page.
		/// </summary>
		public EPForm LoadPage(int id)
		{
			List<object[]> rows = db.GetRows("SELECT PageName, Data FROM Pages WHERE PageID=@p0", id);
			if (rows.Count == 0)
				return null;
			string name = Convert.ToString(rows[0][0]);
			byte[] bs = rows[0][1] as byte[];
			EPForm page;
			if (bs == null)
			{
				page = new EPForm();
				((Iepid)page).ID = id;
				((Iepid)page).InstanceName = name;
				((IProperties)page).setProperty(EPForm.ID_Text, null, name);
			}
			else
			{
				// the page waits in the load buffer until the program has it among its pages
				// (frmMain.GetPage), where it and its performers take up their loaded values
				page = EPForm.GetFromMem(bs, 0, 0, id, name, "");
			}
			return page;
		}
		#endregion

		#region actions and tasks
		public int SaveAction(clsAction act)
		{
			if (act.nID <= 0)
				act.nID = db.Insert("INSERT INTO Actions (ActionName) VALUES (@p0)", act.sName);
			db.ExecuteSQL("UPDATE Actions SET ActionName=@p0, PageID=@p1, PerformerID=@p2, Data=@p3 WHERE ActionID=@p4", act.sName, act.nPageID, act.nPerformerID, ToBytes(act), act.nID);
			return act.nID;
		}
		public clsAction GetAction(int id)
		{
			return FromBytes(db.Get1Value("SELECT Data FROM Actions WHERE ActionID=@p0", id)) as clsAction;
		}
		/// <summary>
		/// The actions of one performer, or with performerID -1 of the whole project.
		/// </summary>
		public List<clsAction> GetActions(int pageID, int performerID)
		{
			List<clsAction> lst = new List<clsAction>();
			foreach (object[] r in db.GetRows("SELECT Data FROM Actions WHERE @p1=-1 OR (PageID=@p0 AND PerformerID=@p1) ORDER BY ActionID", pageID, performerID))
				lst.Add((clsAction)FromBytes(r[0]));
			return lst;
		}
		/// <summary>
		/// Drops the actions of a performer and their entries in tasks.
		/// </summary>
		public void DeleteActions(int pageID, int performerID)
		{
			db.ExecuteSQL("DELETE FROM TaskItems WHERE IsTask=0 AND ItemID IN (SELECT ActionID FROM Actions WHERE PageID=@p0 AND PerformerID=@p1)", pageID, performerID);
			db.ExecuteSQL("DELETE FROM Actions WHERE PageID=@p0 AND PerformerID=@p1", pageID, performerID);
		}
		public List<object[]> GetTasks()
		{
			return db.GetRows("SELECT TaskID, TaskName FROM Tasks ORDER BY TaskID");
		}
		/// <summary>
		/// A new task running the given actions and tasks in order.
		/// </summary>
		public int NewTask(string name, clsPerformerActions[] items)
		{
			int id = db.Insert("INSERT INTO Tasks (TaskName) VALUES (@p0)", name);
			for (int i = 0; i < items.Length; i++)
				db.ExecuteSQL("INSERT INTO TaskItems (TaskID, Seq, IsTask, ItemID) VALUES (@p0, @p1, @p2, @p3)", id, i, items[i].bIsTask ? 1 : 0, items[i].ActionID);
			return id;
		}
		/// <summary>
		/// The task with its actions; an entry that is a task has nMethodID -100 and that task
		/// (filled in turn, unless it is already being filled higher up) in objTask.
		/// </summary>
		public clsTask FillTask(int id)
		{
			return fillTask(id, new List<int>());
		}
		private clsTask fillTask(int id, List<int> filling)
		{
			object name = db.Get1Value("SELECT TaskName FROM Tasks WHERE TaskID=@p0", id);
			if (name == null)
				return null;
			clsTask task = new clsTask();
			task.nTaskID = id;
			task.sTaskName = Convert.ToString(name);
			filling.Add(id);
			List<clsAction> acts = new List<clsAction>();
			foreach (object[] r in db.GetRows("SELECT IsTask, ItemID FROM TaskItems WHERE TaskID=@p0 ORDER BY Seq", id))
			{
				int itemID = Convert.ToInt32(r[1]);
				clsAction act;
				if (Convert.ToInt32(r[0]) != 0)
				{
					act = new clsAction();
					act.nID = itemID;
					act.nMethodID = -100;
					act.objTask = filling.Contains(itemID) ? null : fillTask(itemID, filling);
					act.sName = act.objTask == null ? "" : act.objTask.sTaskName;
				}
				else
					act = GetAction(itemID);
				if (act != null)
					acts.Add(act);
			}
			filling.Remove(id);
			task.objActions = acts.ToArray();
			return task;
		}
		#endregion

		#region map
		public void CheckAddMapTable()
		{
			db.ExecuteSQL("CREATE TABLE IF NOT EXISTS MapObjects (ParentID INTEGER, PageID INTEGER, ControlID INTEGER, X INTEGER, Y INTEGER, PRIMARY KEY (ParentID, PageID, ControlID))");
		}
		public void SaveMapObjLocation(MapObject obj)
		{
			db.ExecuteSQL("INSERT OR REPLACE INTO MapObjects (ParentID, PageID, ControlID, X, Y) VALUES (@p0, @p1, @p2, @p3, @p4)", obj.ParentID, obj.PageID, obj.ControlID, obj.Left, obj.Top);
		}
		/// <summary>
		/// Where the object was left on the application map; -1, -1 if it never was placed.
		/// </summary>
		public void GetMapObjPos(int pageID, int controlID, out int x, out int y)
		{
			GetMapObjPos(-1, pageID, controlID, out x, out y);
		}
		/// <summary>
		/// Where the object was left on the map of page parentID (-1: the application map).
		/// </summary>
		public void GetMapObjPos(int parentID, int pageID, int controlID, out int x, out int y)
		{
			x = y = -1;
			foreach (object[] r in db.GetRows("SELECT X, Y FROM MapObjects WHERE ParentID=@p0 AND PageID=@p1 AND ControlID=@p2", parentID, pageID, controlID))
			{
				x = Convert.ToInt32(r[0]);
				y = Convert.ToInt32(r[1]);
			}
		}
		#endregion
	}
}
