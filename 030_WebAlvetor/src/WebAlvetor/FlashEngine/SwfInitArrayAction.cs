/*
 * Builds a new array with NewInitializedArray, which takes the context, and pushes it. If building
 * fails, the error goes to PushUndefinedIfSilent.
 */
using System;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfInitArrayAction : SwfAction {
		public override string ToString() {
			return string.Empty;
		}

		public override SwfActionType ActionType { get { return SwfActionType.InitArray; } }
		public override SwfData Execute(SwfContext context) {
			SwfData.Array array;
			SwfData err = SwfData.Array.NewInitializedArray(context, out array);
			if (err != null) {
				return context.PushUndefinedIfSilent(err);
			}
			return context.Push(array);
		}
	}
}
