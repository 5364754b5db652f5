/*
 * Compares the top two stack values without any type conversion and pushes a boolean; a silent pop
 * failure pushes null instead.
 */
using System;
using Execution = WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStrictEqualsAction : SwfAction {
        public SwfStrictEqualsAction() {
        }

        public override string ToString() {
            return "STRICTEQUALS";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StrictEquals; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            SwfData a;
            SwfData b;
            SwfData r = context.PopTwo( out a, out b );
            if ( r != null ) return context.PushNullIfSilent( r );
            // The same instance is always equal; otherwise only two Numbers or two Strings can
            // match, and every other pairing pushes false.
            if ( ReferenceEquals( a, b ) ) return context.Push( true );
            if ( a is SwfData.Number ) {
                var c = b as SwfData.Number;
                // Comparing as doubles makes 1 and 1.0 equal, while two distinct NaN instances
                // compare unequal.
                return context.Push( c != null && ( (SwfData.Number)a ).ToDouble( context.GlobalObject ) == c.ToDouble( context.GlobalObject ) );
            }
            if ( a is SwfData.String ) {
                var c = b as SwfData.String;
                return context.Push( c != null && ( (SwfData.String)a ).Value == c.Value );
            }
            return context.Push( false );
        }
    }
}
