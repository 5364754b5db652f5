/*
 * Pops two stack values, converts each to a double and pushes their product. Any failure in
 * popping or converting stops the action early and goes to PushUndefinedIfSilent instead of
 * pushing a result.
 */
namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Represents the SwfMultiply ActionScripting statement.
	/// </summary>
	sealed class SwfMultiplyAction : SwfAction
	{
		public SwfMultiplyAction()
			: base()
		{ }

		public override string ToString()
		{
			return avt.ugq(1274179307);
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Multiply;
			}
		}

		public override SwfData Execute(Execution.SwfContext context)
		{
			SwfData right, left;
			SwfData rc = context.PopTwo(out right, out left);

			if (rc != null)
				return context.PushUndefinedIfSilent(rc);

			double v1, v2;
			// The right operand is popped first, and it is converted before the left one.
			rc = right.ToDouble(context, out v2);

			if (rc != null)
				return context.PushUndefinedIfSilent(rc);

			rc = left.ToDouble(context, out v1);

			if (rc != null)
				return context.PushUndefinedIfSilent(rc);

			return context.Push(v1 * v2);
		}
	}
}
