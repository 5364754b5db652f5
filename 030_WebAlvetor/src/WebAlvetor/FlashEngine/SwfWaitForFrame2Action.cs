/*
 * Implements WaitForFrame2: it pops a target and frame number through SwfGoToFrame2Action's helper
 * and, when the frame number is at or past the frame count of the context's current target movie,
 * jumps over SkippedActionCount actions. A pop error is returned as it is, and when no target is
 * found null is returned and execution simply goes on.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfWaitForFrame2Action
        : SwfAction
    {
        public byte SkippedActionCount;

        public SwfWaitForFrame2Action()
        { }

        public override string ToString()
        {
            return "WaitForFrame2(" + SkippedActionCount.ToString() + ")";
        }

        public override SwfActionType ActionType { get { return SwfActionType.WaitForFrame2; } }

        public override SwfData Execute(SwfContext context)
        {
            int frameNumber;
            SwfSprite target;
            SwfData result;
            if ((result = SwfGoToFrame2Action.PopTargetFrameIndex(context, out target, out frameNumber)) != null || target == null)
            {
                return result;
            }
            if (frameNumber >= context.Target.Movie.FrameCount)
            {
                return context.Jump(SkippedActionCount);
            }
            return null;
        }
    }
}
