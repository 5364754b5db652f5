/*
 * Starts dragging a sprite. Three values are popped, and the first of them decides whether a
 * bounds rectangle is also popped. The third is resolved to the sprite handed to the context's
 * StartDrag.
 */
using Execution = WebAlvetor.FlashEngine.Execution;
using System.Drawing;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStartDragAction : SwfAction {
        public SwfStartDragAction() {
        }

        public override string ToString() {
            return "STARTDRAG";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.StartDrag; }
        }

        public override SwfData Execute( Execution.SwfContext context ) {
            SwfData ret;
            SwfData ret2;
            SwfData ret3;
            SwfData r = context.PopThree( out ret, out ret2, out ret3 );
            if ( r != null ) return r;
            var lockcenter = ret.ToBoolean();
            RectangleF bounds;
            // A false first value leaves the bounds empty and pops nothing more; otherwise the
            // rectangle is read from the stack.
            if ( lockcenter == false ) {
                bounds = RectangleF.Empty;
            } else {
                r = context.PopRectangleF( out bounds );
                if ( r != null ) return r;
            }
            SwfSprite target;
            r = context.ToSprite( ret3, out target );
            if ( r != null ) return r;
            // A value that resolves to no sprite ends the action with null and starts no drag.
            if ( target == null ) return null;
            context.StartDrag( target, ret2.ToBoolean(), lockcenter, ref bounds );
            return null;
        }
    }
}
