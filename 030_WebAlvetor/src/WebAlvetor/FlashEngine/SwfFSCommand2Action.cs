/*
 * The FSCommand2 action does nothing when run and returns null, the success result.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfFSCommand2Action : SwfAction
	{
		public SwfFSCommand2Action() : base() { }

		public override string ToString()
		{
			return "FSCommand2";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.FSCommand2; }
		}

		public override SwfData Execute(SwfContext context)
		{
			return null;
		}
	}
}
