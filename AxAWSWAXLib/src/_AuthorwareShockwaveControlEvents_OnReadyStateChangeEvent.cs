/*
 * Holds the ready state that a ReadyStateChange notification reports, in a public field that
 * handlers read.
 */
namespace AxAWSWAXLib {
    public class _AuthorwareShockwaveControlEvents_OnReadyStateChangeEvent {
        public int lReadyState;

        public _AuthorwareShockwaveControlEvents_OnReadyStateChangeEvent(int lReadyState) {
            this.lReadyState = lReadyState;
        }
    }
}
