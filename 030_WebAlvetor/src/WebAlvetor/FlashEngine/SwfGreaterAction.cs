/*
 * Evaluates greater-than by reusing Less2's static comparison with the operands swapped.
 */
using System.Collections.Generic;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfGreaterAction : SwfAction {
		public override string ToString() {
			return string.Empty;
		}

		public override SwfActionType ActionType { get { return SwfActionType.Greater; } }
		public override SwfData Execute(SwfContext context) {
			SwfData.Primitive v1, v0;
			
			SwfData err = context.PopTwoPrimitive(out v1, out v0, SwfDataType.Stack, "SwfGreaterAction"); 
			if (err != null) {
				return context.PushUndefinedIfSilent(err);
			}
			// Because v0 and v1 come back in swapped positions compared with Less2, the shared
			// comparison tests the second popped primitive against the first and pushes true,
			// false or undefined.
			return SwfLess2Action.Execute(context, v0, v1);
		}
	}
}
