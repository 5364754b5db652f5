/*
 * A page item with a fixed width and height, plus a pixmap, label and region. Its depth equals its
 * height only when StyleHelpers.IsImageAt accepts that height for the document; otherwise it is
 * zero.
 */
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

internal sealed class RenderSlot : PageItem
{
  private int width ;
  private int height ;
  private int depth ;
  public PixMap Source ;
  public string Label ;
  public Rectangle2 Region ;
  private RenderSlot()
  {
  }
  public RenderSlot( Document3 document, int slotWidth, int slotHeight, int index, PixMap source, string label, Rectangle2 region )
  {
    width = slotWidth ;
    height = slotHeight ;
    // Example: height 40 gives depth 40 if IsImageAt(document, 40) is true, else 0.
    depth = StyleHelpers.IsImageAt( document, height ) ? height : 0 ;
    vrj = index ;
    Source = source ;
    Label = label ;
    Region = region ;
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override int GetWidth()
  {
    return  width ;
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override int GetHeight()
  {
    return  height ;
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override int GetDepth()
  {
    return  depth ;
  }
}
