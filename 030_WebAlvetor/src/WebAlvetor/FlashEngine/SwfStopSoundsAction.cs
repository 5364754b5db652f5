/*
 * Executes as a no-op: nothing is popped or pushed and null is returned, so only the action type
 * and text form carry information.
 */
using Execution = WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStopSoundsAction : SwfAction {
        public SwfStopSoundsAction() {
        }

        public override string ToString() {
            return "STOPSOUNDS";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StopSounds; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            return null;
        }
    }
}
