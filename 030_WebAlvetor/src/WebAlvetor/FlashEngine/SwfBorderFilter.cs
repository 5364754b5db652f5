/*
 * Abstract base for filters with an angle and a distance, both stored as fixed-point fields and
 * read through ISwfBorderFilter as Double values.
 */
using System;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal abstract class SwfBorderFilter : SwfColoredFilter, ISwfBorderFilter {
    public Fixed32  Angle;
    public Fixed32  Distance;

    protected SwfBorderFilter() {  
    }
    // ISwfBorderFilter ----------------------------------------------------
    Double ISwfBorderFilter.Angle {get {return Angle.Float;}}
    Double ISwfBorderFilter.Distance {get {return Distance.Float;}}
  }
}
