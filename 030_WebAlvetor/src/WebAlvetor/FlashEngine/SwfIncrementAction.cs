/*
 * Pops a number and pushes it plus one, so 2.5 becomes 3.5. A failed pop is passed to
 * PushUndefinedIfSilent.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	// inc
	internal sealed class SwfIncrementAction : SwfAction {
		public override string ToString() {
			return string.Empty;
		}

		public override SwfActionType ActionType { get { return SwfActionType.Increment; } }
		public override SwfData Execute(SwfContext context) {
			double a;
			SwfData err = context.PopDouble(out a);
			if (err != null) {
				return context.PushUndefinedIfSilent(err);
			}

			return context.Push(a + 1);
		}
	}
}
