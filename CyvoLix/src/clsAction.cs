using System;

namespace CyvoLix
{
	/// <summary>
	/// One call of a performer's method: which performer (page and performer IDs), which method,
	/// and the values of its parameters.
	/// </summary>
	[Serializable]
	public class clsAction
	{
		public int nID = 0;
		public string sName = "";
		public int nPageID = 0;
		public int nPerformerID = 0;
		public int nMethodID = 0;
		public clsProperty[] methodParams = new clsProperty[0];
		/// <summary>
		/// With nMethodID -100 the entry stands for a whole task (nID is its ID): this one.
		/// </summary>
		public clsTask objTask = null;

		public override string ToString()
		{
			return sName;
		}
	}

	/// <summary>
	/// A named list of actions run in order, as the handler of an event.
	/// </summary>
	[Serializable]
	public class clsTask
	{
		public int nTaskID = 0;
		public string sTaskName = "";
		public clsAction[] objActions = new clsAction[0];
		public clsTask ParentTask = null;
		/// <summary>
		/// The entries of the task's else branch, after those of objActions.
		/// </summary>
		public clsAction[] objElseActions = new clsAction[0];
		public int Count1
		{
			get { return objActions == null ? 0 : objActions.Length; }
		}
		public int Count2
		{
			get { return objElseActions == null ? 0 : objElseActions.Length; }
		}
		public clsAction this[int index, bool bElse]
		{
			get { return bElse ? objElseActions[index] : objActions[index]; }
		}

		/// <summary>
		/// How a fired event runs its task: the host puts its runner here.
		/// </summary>
		public static fnExecuteTask OnExecuteTask = null;
	}

	/// <summary>
	/// A reference to a task, or with bIsTask false to a single action, by its ID.
	/// </summary>
	[Serializable]
	public class clsPerformerActions
	{
		public bool bIsTask = true;
		public int ActionID = 0;
	}
}
