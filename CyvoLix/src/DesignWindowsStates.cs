using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// What clsEPDesignTools.GetWindowsStates records of the design windows before they are hidden,
	/// so RestoreWindowsStates can bring them back; TopMosts are other forms to show again on top.
	/// </summary>
	public class DesignWindowsStates
	{
		public enumWinState Property = enumWinState.None;
		public enumWinState ToolBox = enumWinState.None;
		public Form[] TopMosts = null;

		public DesignWindowsStates()
		{
		}
		public void AddTopMost(Form f)
		{
			if (f == null)
				return;
			int n = TopMosts == null ? 0 : TopMosts.Length;
			Form[] a = new Form[n + 1];
			for (int i = 0; i < n; i++)
				a[i] = TopMosts[i];
			a[n] = f;
			TopMosts = a;
		}
	}
}
