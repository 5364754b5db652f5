/*
 * Pops a boolean and jumps by ActionCount only when it is true. A false value returns null so
 * execution continues, and any pop or jump error is returned without pushing anything.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfIfAction : SwfBranchAction {
		public override string ToString() {
			return "ActionCount = " + ActionCount.ToString();
		}

		public override SwfActionType ActionType { get { return SwfActionType.If; } }
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
			bool flag;

			SwfData err = context.PopBoolean(out flag);
			if (err == null) {
				if (!flag) {
					return null;
				}
				err = context.Jump(ActionCount);
			}
			return err;
		}
	}
}
