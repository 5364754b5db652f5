/*
 * Abstract base for bitmap morph fill styles, which keep a bitmap character and a SwfRatioMatrix.
 * Its nested BitmapFillStyle is the per-ratio result that subclasses return from ToFillStyle: it
 * copies the character, interpolates the matrix at the ratio and reports that ratio, leaving
 * StyleType and OriginalStyle to each subclass.
 */
using System;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal abstract class SwfBitmapMorphFillStyle : SwfMorphFillStyle {
    // ----------------------------------------------------------------------
    public SwfDefineBitsBaseTag Character;
    public SwfRatioMatrix Matrix;

    // ----------------------------------------------------------------------
    protected SwfBitmapMorphFillStyle() {}

    // ----------------------------------------------------------------------
    // BitmapFillStyle
    // ----------------------------------------------------------------------
    protected abstract class BitmapFillStyle : SwfFillStyle, ISwfBitmapFillStyle {
      // --------------------------------------------------------------------

      protected UInt16 _ratio;
      public SwfDefineBitsBaseTag Character;
      /// <summary>
      /// The interpolated matrix for this ratio, exposed as the ISwfMatrix of the fill style.
      /// </summary>
      public MatrixD Matrix;

      /// <summary>
      /// The matrix is interpolated only here, in the constructor, so the fill style keeps the
      /// matrix it had at its ratio.
      /// </summary>
      public BitmapFillStyle(SwfBitmapMorphFillStyle style, UInt16 ratio) {
        _ratio    = ratio;
        Character = style.Character;
        Matrix    = style.Matrix.Interpolate(ratio);
      }
      // --------------------------------------------------------------------
      // ISwfFillStyle
      // --------------------------------------------------------------------
      public override UInt16 Ratio {get {return _ratio;}}

      // --------------------------------------------------------------------
      // ISwfBitmapFillStyle
      // --------------------------------------------------------------------
      SwfDefineBitsBaseTag ISwfBitmapFillStyle.Character {get {return Character;}}
      ISwfMatrix ISwfBitmapFillStyle.Matrix {get {return Matrix;}}
    }
  }
}
