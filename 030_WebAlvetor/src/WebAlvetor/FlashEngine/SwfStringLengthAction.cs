/*
 * Pops one value as a string and pushes its length; a silent pop failure pushes undefined instead.
 * ExecuteStatic holds the logic and is public and static, so it needs no instance.
 */
using Execution = WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStringLengthAction : SwfAction {
        public SwfStringLengthAction() {
        }

        public override string ToString() {
            return "STRINGLENGTH";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StringLength; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            return ExecuteStatic( context );
        }

        public static SwfData ExecuteStatic( Execution.SwfContext context ) {
            string str;
            SwfData r = context.PopString( out str );
            if ( r != null ) return context.PushUndefinedIfSilent( r );
            // Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
            // counts as two.
            return context.Push( str.Length );
        }
    }
}
