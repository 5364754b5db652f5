/*
 * Sets the target sprite's current frame from a stored index and leaves its playing state
 * unchanged. A negative index makes the action do nothing.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfGoToLabelAction : SwfAction {
		public int FrameIndex;

		public override string ToString() {
			return "FrameIndex = " + FrameIndex.ToString();
		}

		public override SwfActionType ActionType { get { return SwfActionType.GoToLabel; } }
		public override SwfData Execute(SwfContext context) {
			if (FrameIndex >= 0) {
				context.Target.CurrentFrameIndex = FrameIndex;
			}
			return null;
		}
	}
}
