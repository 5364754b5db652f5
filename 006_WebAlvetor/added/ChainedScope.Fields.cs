internal sealed partial class ChainedScope
{
  public SequenceNode node;

  public SequenceNode Binding => node;
}
