/*
 * Receives the ready-state callback from the COM control's event interface and re-raises it as a
 * .NET event on the owning wrapper control.
 */
namespace AxAWSWAXLib {
    public class AxAuthorwareShockwaveControlEventMulticaster : AWSWAXLib._AuthorwareShockwaveControlEvents {
        private AxAuthorwareShockwaveControl parent;

        public AxAuthorwareShockwaveControlEventMulticaster(AxAuthorwareShockwaveControl parent) {
            this.parent = parent;
        }

        /// <summary>
        /// The integer passes through unchanged inside an event-args object, with the parent as
        /// sender.
        /// </summary>
        public virtual void OnReadyStateChange(int lReadyState) {
            parent.RaiseOnOnReadyStateChange(parent, new AxAWSWAXLib._AuthorwareShockwaveControlEvents_OnReadyStateChangeEvent(lReadyState));
        }
    }
}
