/// <summary>
///   Swaps the two topmost values of the evaluation stack.
/// </summary>
internal sealed class StackSwapOperation : Operation {

  public StackSwapOperation()
  {
  }

  public override string ToString() => ManifestStrings.ResolveString(-42059701);

  public override OperatorKind Kind() => OperatorKind.StackSwap;

  public override Expression2 Accept(Evaluator2 evaluator)
  {
    Expression2 top;
    Expression2 below;
    Expression2 error = evaluator.PopValue(out top);
    if (error != null) {
      return error;
    }

    // If the second pop fails with an ErrorValue, the top value is pushed back and the error
    // returned, unless that push fails. Any other error is returned as is.
    error = evaluator.PopValue(out below);
    if (error != null) {
      if (!(error is Expression2.ErrorValue)) {
        return error;
      }

      return evaluator.PushOrNull(top) ?? error;
    }

    // Pushing top first leaves below on top, so [a, b] becomes [b, a]. The first failed push ends
    // the chain.
    return evaluator.PushOrNull(top) ?? evaluator.PushOrNull(below);
  }
}
