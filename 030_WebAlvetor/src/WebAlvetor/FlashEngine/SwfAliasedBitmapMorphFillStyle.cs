/*
 * Aliased bitmap morph fill style. ToFillStyle builds a private per-ratio fill style whose
 * BitmapFillStyle base takes this style's bitmap character and interpolates its matrix at the
 * ratio; that fill style reports the same AliasedBitmap type and returns this style as
 * OriginalStyle.
 */
using System;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfAliasedBitmapMorphFillStyle : SwfBitmapMorphFillStyle {
    // ----------------------------------------------------------------------
    public SwfAliasedBitmapMorphFillStyle()
      {}

    // ----------------------------------------------------------------------
    public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AliasedBitmap;}}

    // ----------------------------------------------------------------------
    public override ISwfFillStyle ToFillStyle(UInt16 ratio) {
      // Creates a new fill style on each call; nothing is cached between ratios.
      return new AliasedBitmapFillStyle(this, ratio);
    }
    // ----------------------------------------------------------------------
    private sealed class AliasedBitmapFillStyle : BitmapFillStyle {
      /// <summary>
      /// Typed as this class so that OriginalStyle can return the morph style the fill style came
      /// from.
      /// </summary>
      private SwfAliasedBitmapMorphFillStyle _originalStyle;
      public AliasedBitmapFillStyle(SwfAliasedBitmapMorphFillStyle style, UInt16 ratio) : base(style, ratio) {
        _originalStyle = style;
      }
      // ----------------------------------------------------------------------
      public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AliasedBitmap;}}
      public override ISwfMorphFillStyle OriginalStyle {get {return _originalStyle;}}
    }
  }
}
