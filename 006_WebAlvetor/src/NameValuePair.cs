/// <summary>
/// An Operation holding a Name and a Value, whose Kind is GetUrl. ToString joins both with resolved
/// separators, and Accept asks the evaluator for a statement error instead of evaluating.
/// </summary>
internal sealed class NameValuePair :
  Operation
{
  public string Name;
  public string Value;
  public NameValuePair(
    ) :
    base()
  {
  }
  public override string ToString() {
    return ((ManifestStrings.ResolveString(-42062293) + Name + ManifestStrings.ResolveString(-42041696) + Value + ManifestStrings.ResolveString(-42041671)));
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override OperatorKind Kind() {
    return OperatorKind.GetUrl;
  }
  public override Expression2 Accept(
    Evaluator2 a) {
    return a.CreateStatementError(true, this);
  }
}
