/*
 * Implements the event interface as a sink that forwards each ready-state callback to one stored
 * delegate, with a public integer cookie that starts at zero.
 */
namespace AWSWAXLib
{
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _AuthorwareShockwaveControlEvents_SinkHelper : _AuthorwareShockwaveControlEvents
    {
        public _AuthorwareShockwaveControlEvents_OnReadyStateChangeEventHandler m_OnReadyStateChangeDelegate;
        public int m_dwCookie;

        internal _AuthorwareShockwaveControlEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnReadyStateChangeDelegate = null;
        }

        public void OnReadyStateChange(int a)
        {
            // A callback that arrives while no delegate is set is dropped instead of throwing.
            if (this.m_OnReadyStateChangeDelegate != null)
            {
                this.m_OnReadyStateChangeDelegate(a);
            }
        }
    }
}
