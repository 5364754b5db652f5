/*
 * Pops two values as strings and pushes whether they are equal by ordinal character comparison,
 * with no culture or case folding; a silent pop failure pushes undefined.
 */
using Execution = WebAlvetor.FlashEngine.Execution;


namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStringEqualsAction : SwfAction {
        public SwfStringEqualsAction() {
        }

        public override string ToString() {
            return "STRINGEQUALS";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StringEquals; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            string str1;
            string str2;
            SwfData r = context.PopTwoString( out str1, out str2 );
            if ( r != null ) return context.PushUndefinedIfSilent( r );
            // For example, "A" and "a" push false.
            return context.Push( str1 == str2 );
        }
    }
}
