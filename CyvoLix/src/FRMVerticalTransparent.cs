using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A thin borderless bar that is dragged up and down to split a window; the owner places it,
	/// listens to its mouse events and moves it.
	/// </summary>
	public class FRMVerticalTransparent : System.Windows.Forms.Form
	{
		public FRMVerticalTransparent()
		{
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.ControlBox = false;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.Manual;
			this.MinimumSize = new Size(1, 1);
			this.ClientSize = new Size(100, 5);
			this.Cursor = Cursors.HSplit;
			this.Name = "FRMVerticalTransparent";
			this.Text = "";
		}

		/// <summary>
		/// Showing the bar must not take the focus from the window it splits.
		/// </summary>
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}
	}
}
