using System;

namespace CyvoLix
{
	/// <summary>
	/// A performer that works for the whole application rather than for its page (the on-screen
	/// keyboard, the screen saver); SingleInstance tells that one of it is enough.
	/// </summary>
	public interface IForAppOnly
	{
		bool SingleInstance { get; }
	}
}
