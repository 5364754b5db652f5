internal sealed partial class TileWrapper
{
  private SequenceNode tile;
}
