using System;

namespace CyvoLix
{
	/// <summary>
	/// A step of a move: how far the outline boxes go, in pixels, since the last step.
	/// </summary>
	public class EventArgsMoving : EventArgs
	{
		private int x;
		private int y;

		public EventArgsMoving(int dx, int dy)
		{
			x = dx;
			y = dy;
		}
		public int X
		{
			get { return x; }
		}
		public int Y
		{
			get { return y; }
		}
	}
}
