/*
 * Implements binary subtraction for a stack evaluator: it pops two operands, converts both to
 * numbers and pushes left minus right, so 7 and 2 give 5. A pop or conversion error is returned
 * through NullToUndefined and nothing is pushed.
 */
#nullable disable
internal sealed class SubtractExpression : Operation
{
  public SubtractExpression()
  {
  }

  public override string ToString() => ManifestStrings.ResolveString(-42059412);

  public override OperatorKind Kind() => OperatorKind.Subtract;

  public override Expression2 Accept(Evaluator2 a)
  {
    Expression2 left;
    Expression2 right;
    Expression2 error = a.PopTwo(out left, out right);
    if (error != null)
      return a.NullToUndefined(error);
    double m;
    error = left.ToNumber(a, out m);
    if (error != null)
      return a.NullToUndefined(error);
    double n;
    error = right.ToNumber(a, out n);
    if (error != null)
      return a.NullToUndefined(error);
    return a.PushNumber(m - n);
  }
}
