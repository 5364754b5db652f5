/*
 * Pops two values as strings and pushes whether str1 sorts after str2 by ordinal UTF-16 code-unit
 * comparison rather than culture rules; a silent pop failure pushes undefined.
 */
using Execution = WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStringGreaterAction : SwfAction {
        public SwfStringGreaterAction() {
        }

        public override string ToString() {
            return "STRINGGREATER";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StringGreater; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            string str1;
            string str2;
            SwfData r = context.PopTwoString( out str1, out str2 );
            if ( r != null ) return context.PushUndefinedIfSilent( r );
            // For example, "b" is greater than "a", and "a" is greater than "B" because lowercase
            // codes are higher.
            return context.Push( string.CompareOrdinal( str1, str2 ) > 0 );
        }
    }
}
