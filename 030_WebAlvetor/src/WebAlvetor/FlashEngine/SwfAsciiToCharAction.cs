/*
 * Implements AsciiToChar. It pops a number, converts it with SwfContext.ToInt32 and pushes the
 * one-character string for that code; for example, 65 gives "A".
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  // AsciiToChar
  // ------------------------------------------------------------------------
  internal sealed class SwfAsciiToCharAction : SwfAction {
    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfAsciiToCharAction()        {}

    // ----------------------------------------------------------------------
    // Overrides
    // ----------------------------------------------------------------------
    public override String ToString()        {return "AsciiToChar";}
    public override SwfActionType ActionType {get {return SwfActionType.AsciiToChar;}}

    // ----------------------------------------------------------------------
    // Execute
    // ----------------------------------------------------------------------
    public override SwfData Execute(SwfContext context) {
      // Delegates to the static form so that the same conversion can run without an action
      // instance.
      return ExecuteStatic(context);
    }
    // ----------------------------------------------------------------------
    public static SwfData ExecuteStatic(SwfContext context) {
      Double value;
      SwfData ret;

      // A failed pop returns non-null, which goes through PushUndefinedIfSilent instead of a
      // string being pushed.
      if ((ret = context.PopDouble(out value)) != null)
        return context.PushUndefinedIfSilent(ret);

      // In an unchecked context the cast from Int32 to Char keeps only the low 16 bits, so 65601
      // also gives "A".
      return context.Push(((Char)SwfContext.ToInt32(value)).ToString());
    }
  }
}
