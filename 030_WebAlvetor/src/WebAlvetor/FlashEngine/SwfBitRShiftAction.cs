/*
 * Implements BitRShift. It pops two Int32 operands and pushes op1 shifted right by op2, keeping
 * the sign.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  // BitRShift
  // ------------------------------------------------------------------------
  internal sealed class SwfBitRShiftAction : SwfAction {
    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfBitRShiftAction()          {}

    // ----------------------------------------------------------------------
    // Overrides
    // ----------------------------------------------------------------------
    public override String ToString()        {return "BitRShift";}
    public override SwfActionType ActionType {get {return SwfActionType.BitRShift;}}

    // ----------------------------------------------------------------------
    // Execute
    // ----------------------------------------------------------------------
    public override SwfData Execute(SwfContext context) {
      Int32   op1;
      Int32   op2;
      SwfData ret;

      // A non-null result from PopTwoInt32 signals failure; it goes through PushUndefinedIfSilent
      // and ends the action.
      if ((ret = context.PopTwoInt32(out op1, out op2)) != null)
        return context.PushUndefinedIfSilent(ret);

      // This is an arithmetic shift that copies the sign bit in, so -8 >> 1 gives -4; the count is
      // taken modulo 32 as for Int32.
      return context.Push(op1 >> op2);
    }
  }
}
