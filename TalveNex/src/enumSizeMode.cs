namespace TalveNex
{
	/// <summary>
	/// Enumerator to Specifies how the image is sized to an object's control.
	/// </summary>
	public enum enumSizeMode
	{
		/// <summary>
		/// no normal
		/// </summary>
		BestFit			= 0,
		/// <summary>
		/// Specifies that the image is sized to its largest proportional size in which the width or height of original will fit the width of the control.
		/// </summary>
		FitToWidth		= 1,
		/// <summary>
		/// Specifies that the image is sized to its largest proportional size in which the width or height of original will fit the height of the control.
		/// </summary>
		FitToHeight		= 2,
		/// <summary>
		/// Specified that the pixels per inch of the image is the same as the pixels per inch of the screen. Original will be clipped if it doesn't fit the size of control.
		/// </summary>
		InchToInch		= 3,
		/// <summary>
		/// Specifies that the image is sized to its largest proportional size in which the width or height of original will fit the width and height of the control.
		/// </summary>
		Normal			= 4,
	}
}
