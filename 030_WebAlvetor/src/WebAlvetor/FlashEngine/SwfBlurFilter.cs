/*
 * Blur filter data is stored as fixed-point fields and exposed through ISwfBlurFilter as Double
 * values via each field's Float, with Quality taken from the pass count in FilterFlags.
 */
using System;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfBlurFilter : ISwfBlurFilter {
    public Fixed32  BlurX;
    public Fixed32  BlurY;
    public SwfFilterFlags FilterFlags;

    public SwfBlurFilter()
      {}
    // ----------------------------------------------------------------------
    public SwfFilterType FilterType {get {return SwfFilterType.Blur;}}

    // ISwfBlurFilter ------------------------------------------------------
    Double ISwfBlurFilter.BlurX {get {return BlurX.Float;}}
    Double ISwfBlurFilter.BlurY {get {return BlurY.Float;}}
    Int32  ISwfBlurFilter.Quality {get {return FilterFlags.PassCount;}}
  }
}
