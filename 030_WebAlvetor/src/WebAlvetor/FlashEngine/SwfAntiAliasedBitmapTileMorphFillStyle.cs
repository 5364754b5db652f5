/*
 * Anti-aliased, tiled bitmap morph fill style. ToFillStyle produces a fill style fixed at one
 * ratio: its BitmapFillStyle base sets the bitmap character, the interpolated matrix and the
 * ratio, and the nested class adds StyleType AntiAliasedBitmapTile and the original morph style.
 */
using System;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfAntiAliasedBitmapTileMorphFillStyle : SwfBitmapMorphFillStyle {
    // ----------------------------------------------------------------------
    public SwfAntiAliasedBitmapTileMorphFillStyle()
      {}

    // ----------------------------------------------------------------------
    public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AntiAliasedBitmapTile;}}

    // ----------------------------------------------------------------------
    public override ISwfFillStyle ToFillStyle(UInt16 ratio) {
      // The ratio is only passed on here; the interpolation happens in the base constructor.
      return new AntiAliasedBitmapTileFillStyle(this, ratio);
    }
    // ----------------------------------------------------------------------
    private sealed class AntiAliasedBitmapTileFillStyle : BitmapFillStyle {
      private SwfAntiAliasedBitmapTileMorphFillStyle _originalStyle;

      public AntiAliasedBitmapTileFillStyle(SwfAntiAliasedBitmapTileMorphFillStyle style, UInt16 ratio) : base(style, ratio) {
        // Stored so that OriginalStyle can return the source morph style, typed as
        // ISwfMorphFillStyle.
        _originalStyle = style;
      }
      // ----------------------------------------------------------------------
      public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AntiAliasedBitmapTile;}}
      public override ISwfMorphFillStyle OriginalStyle {get {return _originalStyle;}}
    }
  }
}
