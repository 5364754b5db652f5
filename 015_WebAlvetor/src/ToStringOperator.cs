/*
 * Implements a script operator that converts its single argument to a string and reports argument
 * or conversion failures through ReturnStringError.
 */
#nullable disable

internal sealed class ToStringOperator : OperatorBase
{
  public ToStringOperator()
  {
  }

  public override string ToString() => StringTable.Get(1990504224);

  public override OperatorKind GetKind() => OperatorKind._ToString;

  public override ScriptValue Evaluate(EvalContext context)
  {
    ScriptValue input;
    ScriptValue args = context.GetArgument(out input);
    if (args != null)
      return context.ReturnStringError(args);
    // A string literal argument returns null here, not a value built by ReturnString.
    if (input is ScriptValue.StringLiteral)
      return null;
    string result;
    args = input.EvaluateString(context, out result);
    if (args != null)
      return context.ReturnStringError(args);
    return context.ReturnString(result);
  }
}
