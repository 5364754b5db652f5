/*
 * Pops the top stack value and passes it to context.Return. If the pop reports an error, that
 * error is returned and Return is never called.
 */
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfReturnAction : SwfAction {
		public SwfReturnAction() {
		}

		public override string ToString() {
			return 	"Return();";
		}
		
		public override WebAlvetor.FlashEngine.SwfActionType ActionType {
			get {
				return SwfActionType.Return;
			}
		}
		
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
			SwfData error;
			return context.Pop(out error) ?? context.Return(error);
		}
	}
}
