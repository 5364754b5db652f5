/*
 * Implements BitURShift. It pops two Int32 operands and pushes op1 shifted right by op2, with
 * zeros filled in from the left.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  // BitURShift
  // ------------------------------------------------------------------------
  internal sealed class SwfBitURShiftAction : SwfAction {
    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfBitURShiftAction()         {}

    // ----------------------------------------------------------------------
    // Overrides
    // ----------------------------------------------------------------------
    public override String ToString()        {return "BitURShift";}
    public override SwfActionType ActionType {get {return SwfActionType.BitURShift;}}

    // ----------------------------------------------------------------------
    // Execute
    // ----------------------------------------------------------------------
    public override SwfData Execute(SwfContext context) {
      Int32   op1;
      Int32   op2;
      SwfData ret;

      // PopTwoInt32 returns non-null on failure; that value goes through PushUndefinedIfSilent and
      // is returned, and no result is pushed.
      if ((ret = context.PopTwoInt32(out op1, out op2)) != null)
        return context.PushUndefinedIfSilent(ret);

      // The cast to UInt32 makes the shift logical: -8 becomes 4294967288, so a count of 1 gives
      // 2147483644, and a count of 0 leaves 4294967288, which is beyond Int32.
      return context.Push((UInt32)op1 >> op2);
    }
  }
}
