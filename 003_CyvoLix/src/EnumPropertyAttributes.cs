using System;

namespace CyvoLix
{
	/// <summary>
	/// Values of clsPropertyDesc.nAttributes as the on-screen keyboard names them (bit 0: name
	/// exposed, bit 1: name selectable): notForProgramming marks a Name property, restrictToOwner
	/// a property parameter chosen among the owner's properties.
	/// </summary>
	public enum EnumPropertyAttributes
	{
		notForProgramming = 1,
		restrictToOwner = 2
	}
}
