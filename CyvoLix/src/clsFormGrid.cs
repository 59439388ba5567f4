using System;

namespace CyvoLix
{
	/// <summary>
	/// The design grid of pages: whether it is drawn, whether new and moved performers snap to it,
	/// and its spacing in pixels.
	/// </summary>
	[Serializable]
	public class clsFormGrid
	{
		public bool bShowGrid = true;
		public bool bSnapToGrid = false;
		public byte btGridSize = 8;

		public clsFormGrid()
		{
		}
		public clsFormGrid(bool show, bool snap, byte size)
		{
			bShowGrid = show;
			bSnapToGrid = snap;
			btGridSize = size == 0 ? (byte)1 : size;
		}
	}
}
