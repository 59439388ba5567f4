using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The dialog that removes an assembly of performer types; the host's fnCheckAssemblyUsed
	/// check is handed it.
	/// </summary>
	public class dlgDelType : Form
	{
	}
}
