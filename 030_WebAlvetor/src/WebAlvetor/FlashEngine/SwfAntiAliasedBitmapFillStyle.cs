namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfAntiAliasedBitmapFillStyle : SwfBitmapFillStyle {
    // ----------------------------------------------------------------------
    public SwfAntiAliasedBitmapFillStyle()
      {}

    // ----------------------------------------------------------------------
    public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AntiAliasedBitmap;}}
  }
}
