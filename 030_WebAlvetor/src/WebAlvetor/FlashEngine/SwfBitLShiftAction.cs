/*
 * Implements BitLShift. It pops two Int32 operands and pushes op1 shifted left by op2.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  // BitLShift
  // ------------------------------------------------------------------------
  internal sealed class SwfBitLShiftAction : SwfAction {
    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfBitLShiftAction()          {}

    // ----------------------------------------------------------------------
    // Overrides
    // ----------------------------------------------------------------------
    public override String ToString()        {return "BitLShift";}
    public override SwfActionType ActionType {get {return SwfActionType.BitLShift;}}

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

      // For Int32, C# uses only the low 5 bits of the count, so 1 << 33 gives 2; bits shifted past
      // bit 31 are lost.
      return context.Push(op1 << op2);
    }
  }
}
