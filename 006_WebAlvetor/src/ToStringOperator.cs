/*
 * Converts the evaluator's top value to a string. A peek error goes through NullToDefault, a
 * StringValue is left as is with null returned, and other values' ToText results go to
 * PopStringOrError.
 */
using System.Runtime.CompilerServices;

internal sealed class ToStringOperator : Operation
{
  public ToStringOperator()
  {
  }

  public override string ToString() => ManifestStrings.ResolveString(-42058226);

  [SpecialName]
  public override OperatorKind Kind() => OperatorKind._ToString;

  public override Expression2 Accept(Evaluator2 evaluator)
  {
    Expression2 value;
    Expression2 error = evaluator.PeekValue(out value);
    if (error != null)
      return evaluator.NullToDefault(error);
    if (value is Expression2.StringValue)
      return null;
    string text;
    error = value.ToText(evaluator, out text);
    return error != null ? evaluator.NullToDefault(error) : evaluator.PopStringOrError(text);
  }
}
