/*
 * Implements the ToString action by converting the stack top in place, peeking so that the same
 * slot receives the result. A String is left as it is; other values go through _ToString, and an
 * error from it is passed to SetTopToUndefinedIfSilent and no text is set.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfToStringAction
        : SwfAction
    {
        public SwfToStringAction()
        { }

        public override string ToString()
        {
            return "ToString";
        }

        public override SwfActionType ActionType { get { return SwfActionType._ToString; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData data;
            SwfData result;
            if ((result = context.Peek(out data)) != null)
            {
                return context.SetTopToUndefinedIfSilent(result);
            }
            if (data is SwfData.String)
            {
                return null;
            }
            string s;
            if ((result = data._ToString(context, out s)) != null)
            {
                return context.SetTopToUndefinedIfSilent(result);
            }
            return context.SetTop(s);
        }
    }
}
