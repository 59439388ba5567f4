using System;

namespace CyvoLix
{
	/// <summary>
	/// The role of a data transfer: Sender sends source rows through a transfer method, Receiver
	/// receives them into a destination table, Both copies them straight from source to destination.
	/// </summary>
	public enum enumDTType
	{
		Sender,
		Receiver,
		Both
	}
}
