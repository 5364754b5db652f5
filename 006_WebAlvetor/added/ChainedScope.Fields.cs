// Restored for the build: ChainedScope's node (the dropped field its constructor sets from its SequenceNode argument and
// CreateSession, ScriptDocument's event run (`chained.node`) and DiffSet read), also read as `Binding` by
// NamedChildContainer.RebuildRange, which looks the node up among the element bindings it collected.
internal sealed partial class ChainedScope
{
  public SequenceNode node;

  public SequenceNode Binding => node;
}
