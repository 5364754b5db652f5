/// <summary>
/// Tile source of kind FillType.AliasedBitmapTile. CreateTile wraps each index in a private nested
/// tile that reports the same kind and returns the creating source from Owner, with both passed on
/// to the btw.btx base.
/// </summary>
internal sealed class AliasedBitmapTileSource : btw
{
   public AliasedBitmapTileSource ()
   {
   }
   public override FillType TileKind ()
   {
      return FillType.AliasedBitmapTile;
   }
   public override IPartNode CreateTile (ushort index)
   {
      return new AliasedBitmapTileSource.AliasedTile (this, index);
   }
   private sealed class AliasedTile : btw.btx
   {
      private AliasedBitmapTileSource owner;
      public AliasedTile (AliasedBitmapTileSource source, ushort index) : base (source, index)
      {
         owner = source;
      }
      public override FillType TileKind ()
      {
         return FillType.AliasedBitmapTile;
      }
      public override IFillSource Owner ()
      {
         return owner;
      }
   }
}
