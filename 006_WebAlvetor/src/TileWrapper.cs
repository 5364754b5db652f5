/*
 * Holds a sequence node and exposes both it and its root.
 */
#nullable disable
internal sealed partial class TileWrapper
{
  public TileWrapper(SequenceNode a) => this.tile = a;

  public SequenceNode GetTileSource() => this.tile.GetRoot();

  public SequenceNode GetTile() => this.tile;
}
