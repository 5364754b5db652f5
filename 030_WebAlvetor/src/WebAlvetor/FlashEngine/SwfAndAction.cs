/*
 * Implements the And action. Two values are popped as Booleans and their logical AND is pushed, so
 * true and false push false.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  // And
  // ------------------------------------------------------------------------
  internal sealed class SwfAndAction : SwfAction {
    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfAndAction()                {}

    // ----------------------------------------------------------------------
    // Overrides
    // ----------------------------------------------------------------------
    public override String ToString()        {return "And";}
    public override SwfActionType ActionType {get {return SwfActionType.And;}}

    // ----------------------------------------------------------------------
    // Execute
    // ----------------------------------------------------------------------
    public override SwfData Execute(SwfContext context) {
      Boolean op1;
      Boolean op2;
      SwfData ret;

      // PopTwoBoolean returns non-null on failure; that value goes through PushUndefinedIfSilent
      // and is returned without pushing a result.
      if ((ret = context.PopTwoBoolean(out op1, out op2)) != null)
        return context.PushUndefinedIfSilent(ret);

      // Both operands have already been popped and converted, so the short-circuit of && skips no
      // work here.
      return context.Push(op1 && op2);
    }
  }
}
