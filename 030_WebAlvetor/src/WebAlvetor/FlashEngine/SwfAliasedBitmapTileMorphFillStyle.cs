/*
 * Aliased, tiled variant of the bitmap morph fill style. Each ToFillStyle call yields a fill style
 * for one ratio, with the bitmap and interpolated matrix set by the shared BitmapFillStyle base
 * and StyleType AliasedBitmapTile, the same as this style.
 */
using System;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfAliasedBitmapTileMorphFillStyle : SwfBitmapMorphFillStyle {
    // ----------------------------------------------------------------------
    public SwfAliasedBitmapTileMorphFillStyle()
      {}

    // ----------------------------------------------------------------------
    public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AliasedBitmapTile;}}

    // ----------------------------------------------------------------------
    public override ISwfFillStyle ToFillStyle(UInt16 ratio) {
      // Builds a new object on every call, so two ratios never share a result.
      return new AliasedBitmapTileFillStyle(this, ratio);
    }
    // ----------------------------------------------------------------------
    private sealed class AliasedBitmapTileFillStyle : BitmapFillStyle {
      private SwfAliasedBitmapTileMorphFillStyle _originalStyle;

      public AliasedBitmapTileFillStyle(SwfAliasedBitmapTileMorphFillStyle style, UInt16 ratio) : base(style, ratio) {
        _originalStyle = style;
      }
      // ----------------------------------------------------------------------
      public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AliasedBitmapTile;}}
      /// <summary>
      /// Gives renderers the morph style behind this per-ratio style.
      /// </summary>
      public override ISwfMorphFillStyle OriginalStyle {get {return _originalStyle;}}
    }
  }
}
