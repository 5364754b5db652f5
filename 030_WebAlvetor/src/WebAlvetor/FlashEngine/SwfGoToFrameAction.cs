/*
 * Stops the context's target sprite and sets its current frame to a fixed index. It pushes nothing
 * and always returns null.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfGoToFrameAction : SwfAction {
		public ushort FrameIndex;

		public override string ToString() {
			return "FrameIndex = " + FrameIndex.ToString();
		}

		public override SwfActionType ActionType { get { return SwfActionType.GoToFrame; } }
		public override SwfData Execute(SwfContext context) {
			SwfSprite target = context.Target;
			target.Playing = false;
			target.CurrentFrameIndex = FrameIndex;
			return null;
		}
	}
}
