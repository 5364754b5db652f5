/*
 * Pops two values, converts each to a number and pushes whether the first is less than the second.
 * Unlike Less2, strings are compared as numbers, and a NaN operand gives false instead of
 * undefined.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfLessAction : SwfAction {
		public override string ToString() {
			return string.Empty;
		}

		public override SwfActionType ActionType { get { return SwfActionType.Less; } }
		public override SwfData Execute(SwfContext context) {
			SwfData v0, v1;
			SwfData err = context.PopTwo(out v0, out v1);
			if (err != null) { return context.PushUndefinedIfSilent(err); }
			double n0, n1;
			err = v0.ToDouble(context, out n0);
			if (err != null) { return context.PushUndefinedIfSilent(err); }
			err = v1.ToDouble(context, out n1);
			if (err != null) { return context.PushUndefinedIfSilent(err); }
			return context.Push(n0 < n1);
		}
	}
}
