namespace CyvoLix
{
	/// <summary>
	/// An event that knows the performer it belongs to; performers set Owner when they make their
	/// events.
	/// </summary>
	public interface IEvent2 : IEvent
	{
		IPerformer Owner { get; set; }
	}
}
