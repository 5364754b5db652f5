/*
 * Swaps the top two stack values: it pops two and pushes them back in popped order, so the former
 * second value ends on top.
 */
using Execution = WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStackSwapAction : SwfAction {
        public SwfStackSwapAction() {
        }

        public override string ToString() {
            return "STACKSWAP";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StackSwap; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            SwfData ret1;
            SwfData r1 = context.Pop( out ret1 );
            if ( r1 != null ) return r1;

            SwfData ret2;
            r1 = context.Pop( out ret2 );
            if ( r1 != null ) {
                // A silent failure on the second pop pushes the first value back before the error
                // is returned.
                if ( r1 is SwfData.SwfSilentError ) return context.Push( ret1 ) ?? r1;
                return r1;
            }

            return context.Push( ret1 ) ?? context.Push( ret2 );
        }
    }
}
