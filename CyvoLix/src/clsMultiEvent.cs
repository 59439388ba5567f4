using System;

namespace CyvoLix
{
	/// <summary>
	/// An event made of sub-events (one per part, such as each axis of a chart); each sub-event
	/// has its own ID and its own task.
	/// </summary>
	public class clsMultiEvent : clsEPEvent
	{
		public IEvent[] Events = new IEvent[0];

		public clsMultiEvent(int ID0)
			: base(ID0)
		{
		}
		public int Count
		{
			get { return Events == null ? 0 : Events.Length; }
		}
		public IEvent this[int index]
		{
			get { return Events[index]; }
		}
	}
}
