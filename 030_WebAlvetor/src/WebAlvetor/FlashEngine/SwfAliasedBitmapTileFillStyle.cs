namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfAliasedBitmapTileFillStyle : SwfBitmapFillStyle {
    // ----------------------------------------------------------------------
    public SwfAliasedBitmapTileFillStyle()
      {}

    // ----------------------------------------------------------------------
    public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AliasedBitmapTile;}}
  }
}
