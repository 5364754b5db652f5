/*
 * Clears the Playing flag of the context's current target, leaves the value stack untouched and
 * returns null, as the other actions do on success.
 */
using Execution = WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStopAction : SwfAction {
        public SwfStopAction() {
        }

        public override string ToString() {
            return "STOP";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.Stop; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            context.Target.Playing = false;
            return null;
        }
    }
}
