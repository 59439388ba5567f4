using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A performer that cannot take mouse and key input in the designer puts a cover form over
	/// itself; the cover hands the input on through these calls.
	/// </summary>
	public interface ICoveredControl
	{
		Form GetCover();
		void SimulateClick(EventArgs e);
		void SimulateDoubleClick(EventArgs e);
		void SimulateKeyDown(KeyEventArgs e);
		void SimulateKeyUp(KeyEventArgs e);
		void SimulateMouseDown(MouseEventArgs e);
		void SimulateMouseMove(MouseEventArgs e);
		void SimulateMouseUp(MouseEventArgs e);
		void SimulateMouseEnter(EventArgs e);
		void SimulateMouseHover(EventArgs e);
		void SimulateMouseLeave(EventArgs e);
	}
}
