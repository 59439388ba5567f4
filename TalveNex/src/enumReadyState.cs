namespace TalveNex
{
	/// <summary>
	/// Enumerator which specifies current phase of image display.
	/// </summary>
	public enum enumReadyState
	{
		/// <summary>
		/// Preparing data before image(file) download.
		/// </summary>
		Initializing	= 0,

		/// <summary>
		/// Now downloading actual image(file) data.
		/// </summary>
		Downloading		= 2,

		/// <summary>
		/// Completed downloading.
		/// </summary>
		Ready			= 4,
	}
}
