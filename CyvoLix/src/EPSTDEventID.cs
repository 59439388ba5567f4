using System;

namespace CyvoLix
{
	/// <summary>
	/// The IDs of the standard mouse and key events every visible performer has.
	/// </summary>
	public enum EPSTDEventID
	{
		EPSTDEvent_MouseDown = 0,
		EPSTDEvent_MouseMove = 1,
		EPSTDEvent_MouseUp = 2,
		EPSTDEvent_KeyDown = 3,
		EPSTDEvent_KeyUp = 4
	}
}
