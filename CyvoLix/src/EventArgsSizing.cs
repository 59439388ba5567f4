using System;

namespace CyvoLix
{
	/// <summary>
	/// The end of a move, resize or rubber-band selection: the final rectangle in screen
	/// coordinates, whether the one dragged (Activator) or one following it finishes, and whether
	/// the controls went into another container.
	/// </summary>
	public class EventArgsSizing : EventArgs
	{
		private int x;
		private int y;
		private int w;
		private int h;
		private enumMoveType moveType;
		private bool bContainerChanged;

		public EventArgsSizing(int x0, int y0, int width, int height, enumMoveType tp, bool containerChanged)
		{
			x = x0;
			y = y0;
			w = width;
			h = height;
			moveType = tp;
			bContainerChanged = containerChanged;
		}
		public int X
		{
			get { return x; }
		}
		public int Y
		{
			get { return y; }
		}
		public int Width
		{
			get { return w; }
		}
		public int Height
		{
			get { return h; }
		}
		public enumMoveType MoveType
		{
			get { return moveType; }
		}
		public bool ContainerChanged
		{
			get { return bContainerChanged; }
		}
	}
}
