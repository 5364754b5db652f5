/*
 * Represents the end-of-actions marker; its Execute returns the context's error result instead of
 * null.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfEndAction : SwfAction
	{
		public SwfEndAction() : base() { }

		public override string ToString()
		{
			return "End";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.End; }
		}

		public override SwfData Execute(SwfContext context)
		{
			// End is treated as a syntax error
			return context.NewSyntaxError(false, "End at end of actions");
		}
	}
}
