using System;

namespace CyvoLix
{
	/// <summary>
	/// Told when the performer selected in the property window changes.
	/// </summary>
	public delegate void EPSelectChangeEvent(object sender, SelectChangeEventArgs e);
}
