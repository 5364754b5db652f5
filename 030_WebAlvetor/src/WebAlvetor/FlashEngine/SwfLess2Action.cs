/*
 * Pops two primitives and pushes whether the first is less than the second. The static overload
 * does the comparison and is also called by the greater-than action with its operands swapped.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfLess2Action : SwfAction {
		public override string ToString() {
			return string.Empty;
		}

		public override SwfActionType ActionType { get { return SwfActionType.Less2; } }
		public override SwfData Execute(SwfContext context) {
			SwfData.Primitive v1, v0;
			
			SwfData err = context.PopTwoPrimitive(out v0, out v1, SwfDataType.Stack, "SwfLess2Action"); 
			if (err != null) { return context.PushUndefinedIfSilent(err); }
			return Execute(context, v0, v1);
		}
		public static SwfData Execute(SwfContext context, SwfData.Primitive v0, SwfData.Primitive v1) {
			// Two strings are compared by ordinal code units, so "B" < "a" is true because 'B' is
			// 66 and 'a' is 97.
			if (v0 is SwfData.String && v1 is SwfData.String) {
				return context.Push(string.CompareOrdinal(v0._ToString(context.GlobalObject), v1._ToString(context.GlobalObject)) < 0);
			}
			double n0, n1;
			n0 = v0.ToDouble(context.GlobalObject);
			n1 = v1.ToDouble(context.GlobalObject);
			// If either number is NaN, both tests fail and undefined is pushed instead of a
			// boolean.
			if (n0 < n1) { return context.Push(true); }
			if (n0 >= n1) { return context.Push(false); }
			return context.PushUndefined();
		}
	}
}
