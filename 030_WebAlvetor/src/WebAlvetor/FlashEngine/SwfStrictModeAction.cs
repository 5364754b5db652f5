/*
 * Carries a one-byte Mode operand that appears only in the text form; Execute ignores it, touches
 * no stack and returns null.
 */
using Execution = WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStrictModeAction : SwfAction {
        public byte Mode = 0;

        public SwfStrictModeAction() {
        }

        public override string ToString() {
            return "STRICTMODE " + Mode.ToString();
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StrictMode; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            return null;
        }
    }
}
