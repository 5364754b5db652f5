/*
 * Models the TargetPath action: it reports its name and action type, but executing it only returns
 * the context's not-implemented error for this action.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfTargetPathAction
        : SwfAction
    {
        public SwfTargetPathAction()
        { }

        public override string ToString()
        {
            return "TargetPath";
        }

        public override SwfActionType ActionType { get { return SwfActionType.TargetPath; } }

        public override SwfData Execute(SwfContext context)
        {
            return context.NewNotImplementedError(true, this);
        }
    }
}
