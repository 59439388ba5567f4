using System;

namespace CyvoLix
{
	/// <summary>
	/// Performer IDs with a fixed meaning on a page: FORM (0) is the page itself.
	/// </summary>
	public enum PerformerType
	{
		FORM = 0
	}
}
