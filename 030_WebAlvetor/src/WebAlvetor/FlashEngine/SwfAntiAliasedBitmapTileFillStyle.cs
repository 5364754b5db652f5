namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfAntiAliasedBitmapTileFillStyle : SwfBitmapFillStyle {
    // ----------------------------------------------------------------------
    public SwfAntiAliasedBitmapTileFillStyle()
      {}

    // ----------------------------------------------------------------------
    public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AntiAliasedBitmapTile;}}
  }
}
