namespace TalveNex
{
	/// <summary>
	/// Enumerator of compression type.
	/// </summary>
	public enum enumCompType
	{
		/// <summary>
		/// No compression type.
		/// </summary>
		NoCompression = 1,

		/// <summary>
		/// Group 3 1D.
		/// </summary>
		Group3_1D = 2,

		/// <summary>
		/// Group 3 Modified Huffman.
		/// </summary>
		Group3_Modified_Huffman = 3,

		/// <summary>
		/// Pack bits compression type.
		/// </summary>
		PackBits = 4,

		/// <summary>
		/// Group 4 2D.
		/// </summary>
		Group4_2D = 5,
		
		/// <summary>
		/// JPEG.
		/// </summary>
		JPEG = 6,

		/// <summary>
		/// Reserved.
		/// </summary>
		Reserved = 7,

		/// <summary>
		/// Group 3 2D read only.
		/// </summary>
		Group3_2D_read_only = 8,

		/// <summary>
		/// LZW.
		/// </summary>
		LZW = 9,
	}
}
