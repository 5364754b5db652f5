/// <summary>
///   A session that runs the events of a definition on an existing node.
/// </summary>
internal sealed partial class ChainedScope : SessionBase {

  /// <summary>
  /// Supplies the event lanes run on the node; lane 2 holds the batches queued after the handler.
  /// </summary>
  public ProcessingState definition;

  public ChainedScope(SequenceNode node, ProcessingState definition)
  {
    this.node = node;
    this.definition = definition;
  }

  public override ScriptDocument CreateSession() => node.GetStyle();
}
