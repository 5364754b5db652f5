/// <summary>
/// Holds a Color32 payload and reports ElementKind2.Operator as its holder kind.
/// </summary>
internal sealed class OperatorCommand : CoreBase {
  public Color32 Payload;

  public OperatorCommand() {
  }

  public override ElementKind2 Holder() { return ElementKind2.Operator; }
}
