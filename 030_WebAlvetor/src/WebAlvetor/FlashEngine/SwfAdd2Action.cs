/*
 * Implements the Add2 action. It pops two operands as primitives and pushes either their string
 * concatenation or their numeric sum, so "a" and "b" give "ab" while 1 and 2 give 3.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  // Add2
  // ------------------------------------------------------------------------
  internal sealed class SwfAdd2Action : SwfAction {
    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfAdd2Action()               {}

    // ----------------------------------------------------------------------
    // Overrides
    // ----------------------------------------------------------------------
    public override String ToString()        {return "Add2";}
    public override SwfActionType ActionType {get {return SwfActionType.Add2;}}

    // ----------------------------------------------------------------------
    // Execute
    // ----------------------------------------------------------------------
    public override SwfData Execute(SwfContext context) {
      // Both operands are popped as primitives, so after the pop a single type test can choose
      // concatenation whenever either side is a String.
      SwfData.Primitive op1;
      SwfData.Primitive op2;
      SwfData ret;

      // A non-null result means the pops or conversions failed; it goes through
      // PushUndefinedIfSilent and is returned instead of a sum.
      if ((ret = context.PopTwoPrimitive(out op1, out op2, "Add2")) != null)
        return context.PushUndefinedIfSilent(ret);

      // spec: the sum is a number, string, or undefined
      if (op1 is SwfData.String || op2 is SwfData.String)
        return context.Push(op1._ToString(context.GlobalObject) + op2._ToString(context.GlobalObject));
      else
        return context.Push(op1.ToDouble(context.GlobalObject) + op2.ToDouble(context.GlobalObject));
    }
  }
}
