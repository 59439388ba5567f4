using System;

namespace CyvoLix
{
	/// <summary>
	/// Event ID ranges shared by the performers.
	/// </summary>
	public static class EP_inst
	{
		/// <summary>
		/// One past the last per-key event ID (KeyPress base 1000 plus a key code), the 200-key
		/// span the performers use for their per-key events.
		/// </summary>
		public const int EPTYPE_LegacyEnd = 1200;
	}
}
