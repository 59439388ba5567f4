using System;

namespace CyvoLix
{
	/// <summary>
	/// Values of clsPropertyDesc.nAttributes as the Mover names them (bit 0: name exposed, bit 1:
	/// name selectable): alwaysShow marks a Name property, openValue a property parameter whose
	/// value is given with it.
	/// </summary>
	public enum PropertyAttribute
	{
		alwaysShow = 1,
		openValue = 2
	}
}
