/// <summary>
/// A reference holder that reports the anti-aliased bitmap tile paint kind.
/// </summary>
internal sealed class AntiAliasedTileTag : ReferenceHolder
{
  public AntiAliasedTileTag()
  {
  }

  public override PaintKind GetPaintKind() => PaintKind.AntiAliasedBitmapTile;
}
