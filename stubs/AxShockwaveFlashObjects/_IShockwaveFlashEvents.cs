// The event types of the Flash player's wrapper, in the form aximp generates them.
namespace AxShockwaveFlashObjects
{
	public class _IShockwaveFlashEvents_OnReadyStateChangeEvent
	{
		public int newState;

		public _IShockwaveFlashEvents_OnReadyStateChangeEvent(int newState)
		{
			this.newState = newState;
		}
	}

	public delegate void _IShockwaveFlashEvents_OnReadyStateChangeEventHandler(object sender, _IShockwaveFlashEvents_OnReadyStateChangeEvent e);

	public class _IShockwaveFlashEvents_OnProgressEvent
	{
		public int percentDone;

		public _IShockwaveFlashEvents_OnProgressEvent(int percentDone)
		{
			this.percentDone = percentDone;
		}
	}

	public delegate void _IShockwaveFlashEvents_OnProgressEventHandler(object sender, _IShockwaveFlashEvents_OnProgressEvent e);
}
