namespace TalveNex
{
	/// <summary>
	/// Enumerator defines which sizeble direction of curerntly focused edge.
	/// </summary>
	internal enum enumSizeDir
	{
		/// <summary>
		/// None (0) is the default value of an unset field of this type.
		/// </summary>
		None	= 0,
		Top		= 1,
		Bottom	= 2,
		Left	= 3,
		Right	= 4,
	}
}
