/*
 * Implements the Trace action: it pops the stack top as a string and passes it to the context's
 * Trace. A failed pop returns its error and skips the trace call; otherwise null is returned.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfTraceAction
        : SwfAction
    {
        public SwfTraceAction()
        { }

        public override string ToString()
        {
            return "Trace";
        }

        public override SwfActionType ActionType { get { return SwfActionType.Trace; } }

        public override SwfData Execute(SwfContext context)
        {
            string s;
            SwfData result;
            if ((result = context.PopString(out s)) != null)
            {
                return result;
            }
            context.Trace(s);
            return null;
        }
    }
}
