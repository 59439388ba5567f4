using System;

namespace CyvoLix
{
	/// <summary>
	/// The corner handle of a selection that a resize drags.
	/// </summary>
	public enum EPSIZINGTYPE
	{
		NONE,
		UPLEFT,
		UPRIGHT,
		LOWRIGHT,
		LOWLEFT
	}
}
