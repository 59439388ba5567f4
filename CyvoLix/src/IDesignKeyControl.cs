using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A performer that decides whether the Delete key of the designer may delete it.
	/// </summary>
	public interface IDesignKeyControl
	{
		bool AllowDelete { get; }
	}
}
