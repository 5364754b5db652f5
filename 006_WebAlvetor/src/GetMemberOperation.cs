/// <summary>
///   Pops an object and a member name and pushes the member's value.
/// </summary>
internal sealed class GetMemberOperation : Operation {

  public GetMemberOperation()
  {
  }

  public override string ToString() => ManifestStrings.ResolveString(-42063384);

  public override OperatorKind Kind() => OperatorKind.GetMember;

  public override Expression2 Accept(Evaluator2 evaluator)
  {
    Expression2 target;
    Expression2 key;
    // Any failure while popping or converting goes through evaluator.NullToUndefined before it is
    // returned.
    Expression2 error = evaluator.PopTwo(out target, out key);
    if (error != null) {
      return evaluator.NullToUndefined(error);
    }

    string name;
    error = key.ToText(evaluator, out name);
    if (error != null) {
      return evaluator.NullToUndefined(error);
    }

    Expression2.ScriptObject obj;
    // If the target cannot become an object reference, it is converted to text and wrapped in a
    // TextValue. Members reachable through that wrapper's Parent still resolve.
    error = target.ToReference(evaluator.GetEnvironment(), out obj);
    if (error != null) {
      string text;
      if (target.ToText(evaluator, out text) != null) {
        return evaluator.NullToUndefined(error);
      }

      obj = new Expression2.TextValue(evaluator.GetEnvironment(), text);
      if (obj.Parent == null || obj.Parent.GetMember(name) == null) {
        // Asking undefined or the null value for a missing member pushes null instead of returning
        // an error.
        if (ReferenceEquals(target, Expression2.Undefined.Instance) || ReferenceEquals(target, Expression2.NullValue.Empty)) {
          return evaluator.PushNull();
        }

        return evaluator.NullToUndefined(error);
      }
    }

    Expression2 value;
    Expression2.ScriptObject holder;
    error = obj.GetValue(evaluator, obj, name, out value, out holder);
    if (error == null) {
      return evaluator.PushOrNull(value);
    }

    // A LabeledNode error from the lookup also pushes null.
    if (error is Expression2.LabeledNode) {
      return evaluator.PushNull();
    }

    return evaluator.NullToUndefined(error);
  }
}
