/*
 * The EndDrag action asks the context to stop dragging, pushes nothing itself and returns null as
 * its success result.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfEndDragAction : SwfAction
	{
		public SwfEndDragAction() : base() { }

		public override string ToString()
		{
			return "EndDrag";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.EndDrag; }
		}

		public override SwfData Execute(SwfContext context)
		{
			context.EndDrag();
			return null;
		}
	}
}
