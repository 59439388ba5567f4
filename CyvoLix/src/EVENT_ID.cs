namespace CyvoLix
{
	/// <summary>
	/// The IDs of the mouse and key events every visual performer has.
	/// </summary>
	public enum EVENT_ID
	{
		IDE_MOUSEDOWN = 0,
		IDE_MOUSEMOVE = 1,
		IDE_MOUSEUP = 2,
		IDE_KEYDOWN = 3,
		IDE_KEYUP = 4,
	}
}
