/// <summary>
///   Pops a value and makes the object it refers to the current target.
/// </summary>
internal sealed class SetTargetOperation : Operation {

  public SetTargetOperation()
  {
  }

  public override string ToString() => ManifestStrings.ResolveString(-42059769);

  public override OperatorKind Kind() => OperatorKind.SetTarget2;

  /// <summary>
  /// A value that resolves to no object leaves the current target unchanged and is not an error.
  /// </summary>
  public override Expression2 Accept(Evaluator2 evaluator)
  {
    Expression2 value;
    Expression2 error = evaluator.PopValue(out value);
    if (error != null) {
      return error;
    }

    SequenceNode target;
    error = evaluator.ResolveObject(value, out target);
    if (error != null) {
      return error;
    }

    if (target != null) {
      evaluator.SetCurrentObject(target);
    }

    return null;
  }
}
