// Restored for the build: TileWrapper's one field, dropped from the class: its constructor stores the node given
// (`this.tile = a`, a SequenceNode) and GetTile/GetTileSource read it.
internal sealed partial class TileWrapper
{
  private SequenceNode tile;
}
