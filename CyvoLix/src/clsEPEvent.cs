using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	public delegate void EPSTDEvent(object sender, EPSTDEventArgs e);

	/// <summary>
	/// Lets a designer put its own handler in front of an event, and take it out again.
	/// </summary>
	public interface IEventPlug
	{
		void Plug(EPSTDEvent handler);
		void Unplug(EPSTDEvent handler);
		/// <summary>
		/// Takes out every plugged handler.
		/// </summary>
		void Unplug();
	}

	/// <summary>
	/// The arguments of an event: a list of parameter values, which the actions of the task can
	/// read, and the original framework arguments in e.
	/// </summary>
	public class EPSTDEventArgs : EventArgs
	{
		public clsProperty[] Params = null;
		public EventArgs e = null;
		/// <summary>
		/// The ID of the event that was raised.
		/// </summary>
		public int EventID = 0;

		public virtual int getParameterCount()
		{
			return Params == null ? 0 : Params.Length;
		}
		public virtual string GetParameterName(int index)
		{
			return "";
		}
		public virtual string GetParameterDesc(int index)
		{
			return "";
		}
		public clsProperty getParameterByIndex(int index)
		{
			if (Params != null && index >= 0 && index < Params.Length)
				return Params[index];
			return null;
		}
		public clsProperty this[int index]
		{
			get { return getParameterByIndex(index); }
		}
		public void setParameter(int index, object value)
		{
			if (Params != null && index >= 0 && index < Params.Length)
				Params[index].setTypeAndValue(value);
		}
		/// <summary>
		/// Sets a parameter while the task runs, so later actions of the task read the new value.
		/// </summary>
		public void SetRunParameter(int index, object value)
		{
			setParameter(index, value);
		}
		public EPSTDEventArgs Clone2()
		{
			EPSTDEventArgs a = (EPSTDEventArgs)MemberwiseClone();
			if (Params != null)
			{
				a.Params = new clsProperty[Params.Length];
				for (int i = 0; i < Params.Length; i++)
					a.Params[i] = Params[i] == null ? null : Params[i].Clone2();
			}
			return a;
		}
	}

	/// <summary>
	/// An event of a performer: the task the user assigned to it, and the handlers plugged in
	/// by the designer.
	/// </summary>
	[Serializable]
	public class clsEPBaseEvent : IEventPlug, ICloneable
	{
		int nID;
		clsTask task = null;
		[NonSerialized]
		public EPSTDEvent EPEvent = null;

		public clsEPBaseEvent(int ID0)
		{
			nID = ID0;
		}
		public int ID
		{
			get { return nID; }
		}
		public void ChangeID(int newID)
		{
			nID = newID;
		}
		public void setTask(clsTask t)
		{
			task = t;
		}
		public clsTask getTask()
		{
			return task;
		}
		public bool hasHandler()
		{
			return task != null;
		}
		public string EventHandlerName
		{
			get { return task == null ? "" : task.sTaskName; }
		}
		public void Plug(EPSTDEvent handler)
		{
			EPEvent += handler;
		}
		public void Unplug(EPSTDEvent handler)
		{
			EPEvent -= handler;
		}
		public void Unplug()
		{
			EPEvent = null;
		}
		/// <summary>
		/// Runs the task assigned to this event.
		/// </summary>
		public void FireEvent(object sender, EPSTDEventArgs e)
		{
			if (task != null && clsTask.OnExecuteTask != null)
				clsTask.OnExecuteTask(task, sender, e, nID);
		}
		object ICloneable.Clone()
		{
			clsEPBaseEvent ev = (clsEPBaseEvent)MemberwiseClone();
			ev.EPEvent = null;
			return ev;
		}
	}

	/// <summary>
	/// A plain event with no parameters of its own.
	/// </summary>
	public class clsEPEvent : IEvent, ICloneable
	{
		private clsEPBaseEvent objEvent;
		private EPSTDEventArgs args = new EPSTDEventArgs();

		public clsEPEvent(int ID0)
		{
			objEvent = new clsEPBaseEvent(ID0);
		}
		public clsEPEvent(clsEPBaseEvent e, EPSTDEventArgs a)
		{
			objEvent = e;
			args = a;
		}
		object ICloneable.Clone()
		{
			return new clsEPEvent((clsEPBaseEvent)((ICloneable)objEvent).Clone(), args.Clone2());
		}
		/// <summary>
		/// The handler a performer calls when the event happens: the designer's handlers first,
		/// then, in run mode, the assigned task.
		/// </summary>
		public void epHandler(object sender, EventArgs e)
		{
			EPSTDEventArgs ea = e as EPSTDEventArgs;
			if (ea == null)
			{
				ea = args.Clone2();
				ea.e = e;
			}
			ea.EventID = objEvent.ID;
			if (objEvent.EPEvent != null)
				objEvent.EPEvent(sender, ea);
			if (clsAppGlobals.RunMode)
				objEvent.FireEvent(sender, ea);
		}
		public int ID
		{
			get { return objEvent.ID; }
		}
		public clsEPBaseEvent getBaseEvent()
		{
			return objEvent;
		}
		public EPSTDEventArgs getArgs()
		{
			return args;
		}
		public bool hasHandler()
		{
			return objEvent.hasHandler();
		}
		public string handlerName()
		{
			return objEvent.EventHandlerName;
		}
		public void ClearHandler()
		{
			objEvent.setTask(null);
		}
	}
}
