/*
 * Implements a script operator that takes a target and a numeric selector and returns one numeric
 * component of the cell that the target resolves to. Fetching the arguments, converting the
 * selector and resolving the cell each yield an error value on failure, and that value is passed
 * straight back through ReturnError. A selector that is not a whole number from 0 to 21, or a
 * target that resolves to no cell, gives undefined rather than an error.
 */
using System;

#nullable disable

internal sealed class DateGetterOperator : OperatorBase
{
  public DateGetterOperator()
  {
  }

  public override string ToString() => StringTable.Get(1990506710);

  public override OperatorKind GetKind() => OperatorKind.GetProperty;

  public override ScriptValue Evaluate(EvalContext context)
  {
    ScriptValue args = context.GetTwoArguments(out ScriptValue target, out ScriptValue selector);
    if (args != null)
      return context.ReturnError(args);
    double result;
    args = selector.EvaluateDouble(context, out result);
    if (args != null)
      return context.ReturnError(args);
    // Out-of-range selectors such as -1 or 22 return undefined before the target is resolved, so a
    // bad target is never reported as an error for them.
    if (result < 0.0 || result > 21.0)
      return context.ReturnUndefined();
    // A fractional selector fails here. For example, 2.5 truncates to 2, which differs from 2.5,
    // so it returns undefined; 3.0 passes and selects case 3.
    double num = Math.Truncate(result);
    if (result != num)
      return context.ReturnUndefined();
    args = context.ResolveCell(target, out CellReference cell);
    if (args != null)
      return context.ReturnError(args);
    // A target that resolves without error but to no cell gives undefined.
    if (cell == null)
      return context.ReturnUndefined();
    switch ((int) num)
    {
      case 0:
        return context.ReturnNumber(cell.GetFirstPart());
      case 1:
        return context.ReturnNumber(cell.GetSecondPart());
      case 2:
        return context.ReturnNumber(cell.GetThirdPart());
      case 3:
        return context.ReturnNumber(cell.GetFourthPart());
      case 4:
        // Some components are optional on a cell; when one is absent, the result is undefined
        // instead of a number.
        return !cell.HasFifthPart() ? context.ReturnUndefined() : context.ReturnNumber(cell.GetFifthPart());
      case 5:
        return !cell.HasSixthPart() ? context.ReturnUndefined() : context.ReturnNumber(cell.GetSixthPart());
      case 6:
        return context.ReturnNumber(cell.GetSeventhPart());
      case 7:
        return context.ReturnNumber(cell.GetEighthPart());
      case 8:
        // Components 8 and 9 are computed against the context and can fail; an error is
        // propagated, and otherwise result is reused to hold the computed value.
        args = cell.EvaluateNinthPart(context, out result);
        if (args != null)
          return context.ReturnError(args);
        return context.ReturnNumber(result);
      case 9:
        args = cell.EvaluateTenthPart(context, out result);
        if (args != null)
          return context.ReturnError(args);
        return context.ReturnNumber(result);
      case 10:
        return context.ReturnNumber(cell.GetEleventhPart());
      case 11:
        return context.ReturnNumber(cell.GetTwelfthPart());
      case 12:
        return !cell.HasThirteenthPart() ? context.ReturnUndefined() : context.ReturnNumber(cell.GetThirteenthPart());
      case 13:
        return context.ReturnNumber(cell.GetFourteenthPart());
      case 14:
        return context.ReturnNumber(cell.GetFifteenthPart());
      case 15:
        return context.ReturnNumber(cell.GetSixteenthPart());
      case 16:
        return context.ReturnNumber(cell.GetSeventeenthPart());
      case 17:
        return !cell.HasEighteenthPart() ? context.ReturnUndefined() : context.ReturnNumber(cell.GetEighteenthPart());
      case 18:
        return !cell.HasNineteenthPart() ? context.ReturnUndefined() : context.ReturnNumber(cell.GetNineteenthPart());
      case 19:
        return context.ReturnNumber(cell.GetTwentiethPart());
      case 20:
        return context.ReturnNumber(cell.GetTwentyFirstPart());
      case 21:
        return context.ReturnNumber(cell.GetTwentySecondPart());
      default:
        return context.ReturnUndefined();
    }
  }
}
