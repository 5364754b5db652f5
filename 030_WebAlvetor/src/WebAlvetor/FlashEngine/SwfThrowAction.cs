/*
 * Implements the Throw action: it pops the value to throw and returns whatever the context's Throw
 * gives back for it. If the pop fails, that error result is returned and nothing is thrown.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfThrowAction
        : SwfAction
    {
        public SwfThrowAction()
        { }

        public override string ToString()
        {
            return "Throw";
        }

        public override SwfActionType ActionType { get { return SwfActionType.Throw; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData data;
            SwfData result;
            if ((result = context.Pop(out data)) != null)
            {
                return result;
            }
            return context.Throw(data);
        }
    }
}
