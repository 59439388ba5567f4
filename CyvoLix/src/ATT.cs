using System;

namespace CyvoLix
{
	/// <summary>
	/// Values of clsPropertyDesc.nAttributes (bit 0: name exposed, bit 1: name selectable).
	/// NONAME marks a Name property; REQUIREFORM a performer-property parameter chosen from a page.
	/// </summary>
	public enum ATT
	{
		NONAME = 1,
		REQUIREFORM = 2
	}
}
