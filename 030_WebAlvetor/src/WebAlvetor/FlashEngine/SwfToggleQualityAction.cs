/*
 * Implements the ToggleQuality action as a no-op: executing it touches neither the stack nor the
 * context and just returns null, the result the other actions give on success.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfToggleQualityAction
        : SwfAction
    {
        public SwfToggleQualityAction()
        { }

        public override string ToString()
        {
            return "ToggleQuality";
        }

        public override SwfActionType ActionType { get { return SwfActionType.ToggleQuality; } }

        public override SwfData Execute(SwfContext context)
        {
            return null;
        }
    }
}
