/*
 * Branches by ActionCount without any test and returns Jump's result, so a jump error reaches the
 * caller unchanged.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfJumpAction : SwfBranchAction {
		public override string ToString() {
			return "ActionCount = " + ActionCount.ToString();
		}

		public override SwfActionType ActionType { get { return SwfActionType.Jump; } }
		public override SwfData Execute(SwfContext context) {
			return context.Jump(ActionCount);
		}
	}
}
