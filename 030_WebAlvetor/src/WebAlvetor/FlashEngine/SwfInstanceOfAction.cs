/*
 * Pops a value and a constructor, asks the constructor's HasInstance whether the value is an
 * instance, and pushes the boolean answer.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfInstanceOfAction : SwfAction {
		public override string ToString() {
			return string.Empty;
		}

		public override SwfActionType ActionType { get { return SwfActionType.InstanceOf; } }
		public override SwfData Execute(SwfContext context) {
			SwfData obj, constructData;

			SwfData err = context.PopTwo(out obj, out constructData);
			if (err != null) { return context.PushUndefinedIfSilent(err); }
			SwfData.Function constructor = constructData as SwfData.Function;
			// If the constructor operand is not a function, a type error is returned and nothing
			// is pushed.
			if (constructor == null) {
				return context.NewTypeErrorIn(true, "InstanceOf");
			}
			bool flag;
			err = constructor.HasInstance(context, obj, out flag);

			if (err != null) { return context.PushUndefinedIfSilent(err); }
			return context.Push(flag);
		}
	}
}
