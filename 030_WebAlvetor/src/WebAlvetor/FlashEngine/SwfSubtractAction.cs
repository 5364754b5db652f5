/*
 * Pops two operands, converts each to a double, and pushes the first value returned by PopTwo
 * minus the second.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	sealed class SwfSubtractAction : SwfAction {
		// --------------------------------------------------------------
		#region SwfAction Members
		public override SwfActionType ActionType {
			get { return SwfActionType.Subtract; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData dataLeft, dataRight;
			// The first trap from popping or converting is passed to PushUndefinedIfSilent and
			// that result is returned, so no difference is pushed.
			SwfData trap = context.PopTwo(out dataLeft, out dataRight);
			if (trap != null) {
				return context.PushUndefinedIfSilent(trap);
			}

			double lhs;
			trap = dataLeft.ToDouble(context, out lhs);
			if (trap != null) {
				return context.PushUndefinedIfSilent(trap);
			}

			double rhs;
			trap = dataRight.ToDouble(context, out rhs);
			if (trap != null) {
				return context.PushUndefinedIfSilent(trap);
			}

			return context.Push(lhs - rhs);
		}

		public override string ToString() {
			return FlashString.Subtract;
		}
		#endregion
	}
}
