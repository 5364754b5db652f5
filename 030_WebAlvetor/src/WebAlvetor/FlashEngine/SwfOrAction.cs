/*
 * Pops two values as booleans and pushes their logical or; a pop failure goes to
 * PushUndefinedIfSilent instead of pushing.
 */
namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Represents the SwfOr ActionScript operation.
	/// </summary>
	sealed class SwfOrAction : SwfAction
	{
		public SwfOrAction()
			: base()
		{ }

		public override string ToString()
		{
			return avt.ugq(1274174609);
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Or;
			}
		}

		public override SwfData Execute(Execution.SwfContext context)
		{
			bool right, left;
			// Both operands are popped and converted before they are combined, so the || skips no
			// evaluation of the right one.
			SwfData rc = context.PopTwoBoolean(out right, out left);

			if (rc != null)
				return context.PushUndefinedIfSilent(rc);

			return context.Push(left || right);
		}
	}
}
