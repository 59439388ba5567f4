namespace EPWord10
{
	/// <summary>
	/// The EnumWindows callback, as ZalbeVia declares it: returning false stops the enumeration;
	/// lParam is passed through unchanged.
	/// </summary>
	public delegate bool IECallBack(int hwnd, int lParam);
}
