/*
 * A call action whose Execute does no work itself: it returns a not-implemented error from the
 * context, passing true and the action.
 */
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfCallAction : SwfAction
	{
		public override string ToString()
		{
			return avt.ugq(1274242694);
		}
		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Call;
			}
		}
		public override SwfData Execute(SwfContext context)
		{
			return context.NewNotImplementedError(true, this);
		}
	}
}
