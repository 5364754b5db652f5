/*
 * Pops one value from the context stack, converts it to a sprite and has that sprite remove its
 * own visual. Errors from the pop or the conversion are returned as they are.
 */
using System;
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRemoveSpriteAction:SwfAction {
		public SwfRemoveSpriteAction() {
		}
		public override String ToString() {
			return avt.ugq(1274231349);
		}
		public override SwfActionType ActionType {
			get {
				return SwfActionType.RemoveSprite;
			}
		}
		public override SwfData Execute(SwfContext context) {
			SwfSprite S;
			SwfData Result;
			SwfData Error=context.Pop(out Result);
			if(Error!=null) return Error;
			Error=context.ToSprite(Result, out S);
			if(Error!=null) return Error;
			// A value that converts to no sprite is ignored without error.
			if(S==null) return null;
			S.RemoveSelfVisual(context);
			return null;
		}
	}
}
