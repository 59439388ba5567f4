using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A performer shown in the designer through a stand-in window (desiner), which it keeps over
	/// itself as it moves, changes container or is shown and hidden.
	/// </summary>
	public interface IEPDesign
	{
		Control desiner { get; }
		void OnMoveSize();
		void OnChangeContainer();
		void OnHostVisibleChange(bool bVisible);
	}
}
