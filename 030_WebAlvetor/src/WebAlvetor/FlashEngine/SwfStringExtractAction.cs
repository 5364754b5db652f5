/*
 * Pops a source value, a start and a count, and pushes a substring whose start is one-based and
 * whose count is clamped to the string's end. Bad numbers push an empty string. ExecuteStatic
 * holds the logic and is public and static, so it needs no instance.
 */
using Execution = WebAlvetor.FlashEngine.Execution;


namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStringExtractAction : SwfAction {
        public SwfStringExtractAction() {
        }

        public override string ToString() {
            return "STRINGEXTRACT";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StringExtract; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            return ExecuteStatic( context );
        }

        public static SwfData ExecuteStatic( Execution.SwfContext context ) {
            SwfData arg;
            SwfData b;
            SwfData c;
            SwfData r = context.PopThree( out arg, out b, out c );
            if ( r != null ) return context.PushUndefinedIfSilent( r );
            string str;
            r = arg._ToString( context, out str );
            if ( r != null ) return context.PushUndefinedIfSilent( r );
            var b2 = b as SwfData.Number;
            var c2 = c as SwfData.Number;
            // A start or count that is not a Number pushes an empty string instead of being
            // converted.
            if ( b2 == null || c2 == null ) return context.PushEmptyString();
            var start = b2.ToInt32();
            var end = c2.ToInt32();
            // A fractional value such as 1.5 fails this round trip through Int32 and also gives an
            // empty string.
            if ( start != b2.ToDouble( context.GlobalObject ) || end != c2.ToDouble( context.GlobalObject ) ) return context.PushEmptyString();
            if ( start <= 0 || end <= 0 || start > str.Length ) return context.PushEmptyString();
            // For "hello", start 4 and count 5 run past the end, so "lo" is pushed; start 2 and
            // count 3 push "ell".
            if ( start + end > str.Length ) return context.Push( str.Substring( start - 1 ) );
            return context.Push( str.Substring( start - 1, end ) );
        }
    }
}
