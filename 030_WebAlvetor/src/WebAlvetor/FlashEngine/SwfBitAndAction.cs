/*
 * Implements BitAnd. It pops two Int32 operands and pushes their bitwise AND; for example, 12 and
 * 10 give 8.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  // BitAnd
  // ------------------------------------------------------------------------
  internal sealed class SwfBitAndAction : SwfAction {
    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfBitAndAction()             {}

    // ----------------------------------------------------------------------
    // Overrides
    // ----------------------------------------------------------------------
    public override String ToString()        {return "BitAnd";}
    public override SwfActionType ActionType {get {return SwfActionType.BitAnd;}}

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

      // 1100 AND 1010 keeps only the shared bit, 1000, which is 8.
      return context.Push(op1 & op2);
    }
  }
}
