/*
 * Bevel filter data: adds shadow and highlight colors to the angle and distance of SwfBorderFilter
 * and exposes them through ISwfBevelFilter.
 */
using System;
using System.Drawing;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfBevelFilter : SwfBorderFilter, ISwfBevelFilter {
    public Color    ShadowColor;
    public Color    HighlightColor;

    public SwfBevelFilter() {
    }
    // ----------------------------------------------------------------------
    public override SwfFilterType FilterType {get {return SwfFilterType.Bevel;}}

    // ISwfBevelFilter ----------------------------------------------------
    SwfBitmapFilterType ISwfBevelFilter.Type {get {return FilterFlags.Type;}}

    Color   ISwfBevelFilter.ShadowColor {get {return ShadowColor;}}
    /// <summary>
    /// The alpha values are the colors' A bytes, 0 to 255, returned as Double without scaling.
    /// </summary>
    Double  ISwfBevelFilter.ShadowAlpha255 {get {return ShadowColor.A;}}

    Color   ISwfBevelFilter.HighlightColor {get {return HighlightColor;}}
    Double  ISwfBevelFilter.HighlightAlpha255 {get {return HighlightColor.A;}}
  }
}
