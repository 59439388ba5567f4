using System;

namespace CyvoLix
{
	/// <summary>
	/// A step of a resize by a corner handle: how far the mouse went, in pixels, since the last step.
	/// </summary>
	public class EventArgsReSizing : EventArgs
	{
		private int dx;
		private int dy;

		public EventArgsReSizing(int dx0, int dy0)
		{
			dx = dx0;
			dy = dy0;
		}
		public int DX
		{
			get { return dx; }
		}
		public int DY
		{
			get { return dy; }
		}
	}
}
