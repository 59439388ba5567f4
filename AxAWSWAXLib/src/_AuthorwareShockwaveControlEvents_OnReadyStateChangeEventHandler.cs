/*
 * The signature that ready-state handlers take: the sender and the state argument.
 */
namespace AxAWSWAXLib {
    public delegate void _AuthorwareShockwaveControlEvents_OnReadyStateChangeEventHandler(object sender, _AuthorwareShockwaveControlEvents_OnReadyStateChangeEvent e);
}
