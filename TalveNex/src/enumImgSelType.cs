namespace TalveNex
{
	/// <summary>
	/// Selection types
	/// </summary>
	public enum enumImgSelType
	{
		/// <summary>
		/// Not selected.
		/// </summary>
		None	= 0,
		/// <summary>
		/// AOI
		/// </summary>
		Simple	= 1,
		/// <summary>
		/// Frame
		/// </summary>
		Frame	= 2,
	}
}
