/*
 * Pops two values as strings and pushes their concatenation, str1 followed by str2; a silent pop
 * failure pushes undefined in place of a result.
 */
using Execution = WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStringAddAction : SwfAction {
        public SwfStringAddAction() {
        }

        public override string ToString() {
            return "STRINGADD";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StringAdd; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            string str1;
            string str2;
            SwfData r = context.PopTwoString( out str1, out str2 );
            if ( r != null ) return context.PushUndefinedIfSilent( r );
            // For example, str1 "ab" and str2 "cd" push "abcd".
            return context.Push( str1 + str2 );
        }
    }
}
