using System;

namespace CyvoLix
{
	/// <summary>
	/// A performer that may ask not to be saved with its page (NeedSerialize false).
	/// </summary>
	public interface IEPSerialize
	{
		bool NeedSerialize { get; }
	}
}
