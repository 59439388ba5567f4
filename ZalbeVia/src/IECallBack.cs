/*
 * Declares a single delegate type for a bool-returning callback.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Word=Microsoft.Office.Interop.Word;

namespace ZalbeVia{
	/// <summary>
	/// Both parameters, hwnd and lParam, are passed as plain int values.
	/// </summary>
	public delegate bool IECallBack(int hwnd,int lParam);

}
