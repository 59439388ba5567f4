using System;

namespace CyvoLix
{
	/// <summary>
	/// Extra loading passes of a performer: OnDeserializeFirst0 runs before any performer's
	/// OnDeserialize, OnDeserialize2 after all performers of the page are loaded, so it may
	/// look up the others.
	/// </summary>
	public interface IDeserialize2
	{
		void OnDeserializeFirst0();
		void OnDeserialize2();
	}
}
