using System;

namespace CyvoLix
{
	/// <summary>
	/// A performer with a z-order: EPForm.SetZOrders brings performers with a larger ZOrder to the
	/// front.
	/// </summary>
	public interface IControlAttributes
	{
		int ZOrder { get; set; }
	}
}
