/*
 * Abstract base for static bitmap fill styles. It holds the bitmap character tag and its matrix
 * and exposes both through ISwfBitmapFillStyle; the subclasses here supply only StyleType.
 */
namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal abstract class SwfBitmapFillStyle : SwfFillStyle, ISwfBitmapFillStyle {
    // ----------------------------------------------------------------------
    public SwfDefineBitsBaseTag Character;
    public SwfMatrix Matrix;

    // ----------------------------------------------------------------------
    protected SwfBitmapFillStyle() {}

    // ISwfBitmapFillStyle ------------------------------------------------
    SwfDefineBitsBaseTag ISwfBitmapFillStyle.Character {get {return Character;}}
    /// <summary>
    /// Matrix is cast to ISwfMatrix on each read.
    /// </summary>
    ISwfMatrix ISwfBitmapFillStyle.Matrix {get {return (ISwfMatrix)Matrix;}}
  }
}
