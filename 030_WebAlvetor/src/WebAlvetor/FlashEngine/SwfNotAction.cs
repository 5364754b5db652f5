/*
 * Pops one value as a boolean and pushes its negation; a pop or conversion failure goes to
 * PushUndefinedIfSilent instead.
 */
namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Represents the SwfNot ActionScript operation.
	/// </summary>
	sealed class SwfNotAction : SwfAction
	{
		public SwfNotAction()
			: base()
		{ }

		public override string ToString()
		{
			return avt.ugq(1274174732);
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Not;
			}
		}

		public override SwfData Execute(Execution.SwfContext context)
		{
			bool value;
			SwfData rc = context.PopBoolean(out value);

			if (rc != null)
				return context.PushUndefinedIfSilent(rc);

			// The pushed result is a boolean whatever type was popped.
			return context.Push(!value);
		}
	}
}
