/*
 * Declares the delegate type a subscriber supplies to receive ready-state values.
 */
namespace AWSWAXLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _AuthorwareShockwaveControlEvents_OnReadyStateChangeEventHandler(int lReadyState);
}
