/*
 * A button record that adds a color transform, a filter list and a blend mode to SwfButtonRecord.
 */
namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal class SwfButton2Record : SwfButtonRecord {
    public SwfRgbaTransform   ColorTransform;
    public ISwfFilter[]       Filters;
    public SwfBlendMode       BlendMode;

    public SwfButton2Record() {
    }
  }
}
