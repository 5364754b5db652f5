/*
 * Implements TypeOf: it pops a value and pushes that value's TypeName as SwfData. If the pop
 * fails, the error result is passed to PushUndefinedIfSilent and no type name is pushed.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfTypeOfAction
        : SwfAction
    {
        public SwfTypeOfAction()
        { }

        public override string ToString()
        {
            return "TypeOf";
        }

        public override SwfActionType ActionType { get { return SwfActionType.TypeOf; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData data;
            SwfData result;
            if ((result = context.Pop(out data)) != null)
            {
                return context.PushUndefinedIfSilent(result);
            }
            return context.Push((SwfData)data.TypeName);
        }
    }
}
