/*
 * Anti-aliased bitmap morph fill style. ToFillStyle returns a per-ratio fill style: the nested
 * class's base copies the bitmap character and the matrix interpolated at the ratio, and the class
 * itself adds the AntiAliasedBitmap type and a link back to this morph style.
 */
using System;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfAntiAliasedBitmapMorphFillStyle : SwfBitmapMorphFillStyle {
    // ----------------------------------------------------------------------
    public SwfAntiAliasedBitmapMorphFillStyle()
      {}

    // ----------------------------------------------------------------------
    public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AntiAliasedBitmap;}}

    // ----------------------------------------------------------------------
    public override ISwfFillStyle ToFillStyle(UInt16 ratio) {
      // Called once for each ratio wanted; each call allocates a new fill style.
      return new AntiAliasedBitmapFillStyle(this, ratio);
    }
    // ----------------------------------------------------------------------
    private sealed class AntiAliasedBitmapFillStyle : BitmapFillStyle {
      private SwfAntiAliasedBitmapMorphFillStyle _originalStyle;

      public AntiAliasedBitmapFillStyle(SwfAntiAliasedBitmapMorphFillStyle style, UInt16 ratio) : base(style, ratio) {
        _originalStyle = style;
      }

      // ----------------------------------------------------------------------
      public override SwfFillStyleType StyleType {get {return SwfFillStyleType.AntiAliasedBitmap;}}
      /// <summary>
      /// Returns the morph style passed to the constructor.
      /// </summary>
      public override ISwfMorphFillStyle OriginalStyle {get {return _originalStyle;}}
    }
  }
}
