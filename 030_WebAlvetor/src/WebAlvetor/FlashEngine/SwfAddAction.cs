using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  // Add
  // ------------------------------------------------------------------------
  internal sealed class SwfAddAction : SwfAction {
    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfAddAction()                {}

    // ----------------------------------------------------------------------
    // Overrides
    // ----------------------------------------------------------------------
    public override String ToString()        {return "Add";}
    public override SwfActionType ActionType {get {return SwfActionType.Add;}}

    // ----------------------------------------------------------------------
    // Execute
    // ----------------------------------------------------------------------
    public override SwfData Execute(SwfContext context) {
      SwfData op1;
      SwfData op2;
      SwfData ret;
      Double res1;
      Double res2;

      // Each step returns a non-null SwfData on failure; that value goes through
      // PushUndefinedIfSilent and ends the action.
      if ((ret = context.PopTwo(out op1, out op2)) != null)
        return context.PushUndefinedIfSilent(ret);
      // op1 is converted before op2, so a failed conversion of op1 stops the action before op2 is
      // converted.
      if ((ret = op1.ToDouble(context, out res1)) != null)
        return context.PushUndefinedIfSilent(ret);
      if ((ret = op2.ToDouble(context, out res2)) != null)
        return context.PushUndefinedIfSilent(ret);

      return context.Push(res1 + res2);
    }
  }
}
