using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A performer with a top-most cover window, told when its page is deactivated.
	/// </summary>
	public interface ITopMostCover
	{
		void OnDeactivate();
	}
}
