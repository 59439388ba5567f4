namespace TalveNex
{
	/// <summary>
	/// Enumerator of print fit.
	/// </summary>
	public enum enumPrintFit
	{
		/// <summary>
		/// Pixel to pixel.
		/// </summary>
		PixelToPixel	= 0,
		/// <summary>
		/// Inch to inch.
		/// </summary>
		InchToInch		= 1,
		/// <summary>
		/// Fit to page.
		/// </summary>
		FitToPage		= 2,
		/// <summary>
		/// Best fit.
		/// </summary>
		BestFit			= 3,
	}
}
