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

	/// <summary>
	/// Values of clsPropertyDesc.nAttributes.
	/// </summary>
	public enum enumPropertyAttributes
	{
		/// <summary>
		/// The mark the performers give their Name property (1): it is not copied with the
		/// performer.
		/// </summary>
		enumNotCopyable = 1
	}
}
