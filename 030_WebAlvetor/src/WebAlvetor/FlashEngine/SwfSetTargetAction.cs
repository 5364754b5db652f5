/*
 * Looks up the display object at TargetPath and makes it the context's current target only if it
 * is a sprite. Otherwise the target stays as it was and no error is reported.
 */
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSetTargetAction : SwfAction {
		public string TargetPath;
		public SwfSetTargetAction() {
		}

		public override string ToString() {
			return 	"SetTarget(\"" + TargetPath + "\")";
		}
		
		public override WebAlvetor.FlashEngine.SwfActionType ActionType {
			get {
				return SwfActionType.SetTarget;
			}
		}
		
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
			SwfSprite sprite = context.GetDisplayObject(TargetPath) as SwfSprite;
			if (sprite != null) {
				context.Target = sprite;
			}
			return null;
		}
	}
}
