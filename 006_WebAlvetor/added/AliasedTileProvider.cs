using System.Runtime.CompilerServices;

internal sealed class AliasedTileProvider : LayerSourceBase
{
  public AliasedTileProvider()
  {
  }

  [SpecialName]
  public override PaintKind GetPaintKind() => PaintKind.AliasedBitmapTile;

  public override IHierarchyNode GetChild(ushort index) => new AliasedTileProvider.AliasedTile(this, index);

  private sealed class AliasedTile : LayerSourceBase.LayerSourceEntry
  {
    private AliasedTileProvider provider;

    public AliasedTile(AliasedTileProvider provider, ushort index)
      : base(provider, index)
    {
      this.provider = provider;
    }

    [SpecialName]
    public override PaintKind GetPaintKind() => PaintKind.AliasedBitmapTile;

    [SpecialName]
    public override IPaintable GetParent() => provider;
  }
}
