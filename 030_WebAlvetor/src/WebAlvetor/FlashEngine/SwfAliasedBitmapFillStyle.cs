namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfAliasedBitmapFillStyle : SwfBitmapFillStyle {
    // ----------------------------------------------------------------------
    public SwfAliasedBitmapFillStyle()
      {}

    // ----------------------------------------------------------------------
    public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AliasedBitmap;}}
  }
}
