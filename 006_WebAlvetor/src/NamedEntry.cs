/// <summary>
/// Labelled FlaggedBase entry whose node kind is Named: the public constructor places it in
/// ActionGroup.Default, while Create places it in ActionGroup.Explicit.
/// </summary>
internal sealed class NamedEntry : FlaggedBase {
  public readonly string Label;

  public NamedEntry(int id, string label) : this(ActionGroup.Default, id, label) {
  }
  private NamedEntry(ActionGroup group, int id, string label) : base(group, id) {
    Label = label;
  }

  public static NamedEntry Create(int id, string label) {
    return new NamedEntry(ActionGroup.Explicit, id, label);
  }

  public override ActionKind2 CreateNode() { return ActionKind2.Named; }
}
