using System;

namespace CyvoLix
{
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
