using System;

namespace CyvoLix
{
	/// <summary>
	/// An event made of sub-events (one per part, such as each axis of a chart); each sub-event
	/// has its own ID and its own task.
	/// </summary>
	public class clsMultiEvent : IEvent
	{
		private clsEPBaseEvent objEvent;
		private EPSTDEventArgs args = new EPSTDEventArgs();
		public IEvent[] Events = new IEvent[0];

		public clsMultiEvent(int ID0)
		{
			objEvent = new clsEPBaseEvent(ID0);
		}
		public int Count
		{
			get { return Events == null ? 0 : Events.Length; }
		}
		public IEvent this[int index]
		{
			get { return Events[index]; }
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
