using System;

namespace CyvoLix
{
	/// <summary>
	/// Indexes into ep.objCtrlTypes, the toolbox categories. ExtendedControl is the category of
	/// helpers that extend the program rather than a page (Utility, as the screen saver's).
	/// </summary>
	public enum CtrlTypeID
	{
		ExtendedControl = 8
	}
}
