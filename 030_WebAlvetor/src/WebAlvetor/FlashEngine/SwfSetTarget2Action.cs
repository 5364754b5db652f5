/*
 * Pops a value, resolves it to a sprite, and makes that sprite the context's current target. A
 * conversion error is returned; a value that resolves to no sprite leaves the target unchanged.
 */
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSetTarget2Action : SwfAction {
		public SwfSetTarget2Action() {
		}

		public override string ToString() {
			return 	"SetTarget2();";
		}
		
		public override WebAlvetor.FlashEngine.SwfActionType ActionType {
			get {
				return SwfActionType.SetTarget2;
			}
		}
		
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
			SwfData error;
			
			SwfData data;
			error = context.Pop(out data);
			if (error != null) {
				return error;
			}
			
			SwfSprite sprite;
			error = context.ToSprite(data, out sprite);
			if (error != null) {
				return error;
			}
			if (sprite != null) {
				context.Target = sprite;
			}
			return null;
		}
	}
}
