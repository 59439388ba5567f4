using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A window whose divider is dragged through a cover window: the cover passes on the mouse
	/// moves (in the cover's client coordinates) and tells when the drag ends.
	/// </summary>
	public interface IWndSplit
	{
		void SplitMouseMove(object sender, MouseEventArgs e);
		void SplitFinish();
	}
}
