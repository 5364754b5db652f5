/*
 * Supplies one shared converter that maps items of point, rectangle, color and character-range
 * lists into the program's own value types, plus static helpers that wrap a list in a view bound
 * to that converter. Each ItemAt or GetItem converts only the element at index b of the list it is
 * given.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ImageGlue8;

#nullable disable
internal sealed class ListAdapterFactory : 
    IListItemSelector<PointF>,
    IListItemSelector<Point>,
    IItemReader<Point>,
    IListItemResolver<RectangleF>,
    IListItemResolver<Rectangle>,
    IListAccessor<Rectangle>,
    IListRowSelector<Color>,
    ILookup<CharacterRange>
{
  private static ListAdapterFactory instance;

  private ListAdapterFactory()
  {
  }

  /// <summary>
  /// Creation takes no lock, so two threads may each build an instance and the last write wins; the
  /// class has no instance fields, so either instance behaves the same. The barrier keeps the
  /// constructed object's writes from becoming visible after the reference that publishes it.
  /// </summary>
  public static ListAdapterFactory GetInstance()
  {
    if (ListAdapterFactory.instance == null)
    {
      ListAdapterFactory factory = new ListAdapterFactory();
      Thread.MemoryBarrier();
      ListAdapterFactory.instance = factory;
    }
    return ListAdapterFactory.instance;
  }

  public static IndexedView<PointF> CreateList(IList<PointF> a) => new IndexedView<PointF>(ListAdapterFactory.GetInstance(), a);

  public static IndexedView<Point> CreateList(IList<Point> a) => new IndexedView<Point>(ListAdapterFactory.GetInstance(), a);

  public static ListView<Point> CreateView(IList<Point> a) => new ListView<Point>(ListAdapterFactory.GetInstance(), a);

  public static IndexedListView<RectangleF> CreateList(IList<RectangleF> a) => new IndexedListView<RectangleF>(ListAdapterFactory.GetInstance(), a);

  public static IndexedListView<Rectangle> CreateList(IList<Rectangle> a) => new IndexedListView<Rectangle>(ListAdapterFactory.GetInstance(), a);

  public static ListAccessor<Rectangle> CreateView(IList<Rectangle> a) => new ListAccessor<Rectangle>(ListAdapterFactory.GetInstance(), a);

  public static ItemListView<Color> CreateList(IList<Color> a) => new ItemListView<Color>(ListAdapterFactory.GetInstance(), a);

  public static ListView2<CharacterRange> CreateList(IList<CharacterRange> a) => new ListView2<CharacterRange>(ListAdapterFactory.GetInstance(), a);

  public Point2D ItemAt(IList<PointF> a, int b) => a[b].ToPointV();

  public Point2D ItemAt(IList<Point> a, int b) => a[b].ToPointV();

  /// <summary>
  /// Point and Rectangle each get a float-valued ItemAt and a separate explicit integer-valued
  /// GetItem.
  /// </summary>
  IntPoint2 IItemReader<Point>.GetItem(IList<Point> a, int b) => a[b].ToPointVInt();

  public RectangleD ItemAt(IList<RectangleF> a, int b) => a[b].ToRectV();

  public RectangleD ItemAt(IList<Rectangle> a, int b) => a[b].ToRectV();

  Margins IListAccessor<Rectangle>.GetItem(IList<Rectangle> a, int b) => a[b].ToRectVInt();

  public ColorValue ItemAt(IList<Color> a, int b) => a[b].ToColorV();

  public GridPoint ItemAt(
    IList<CharacterRange> a,
    int b)
    => a[b].ToIndexRange();

  [StructLayout(LayoutKind.Auto)]
  public struct FontAccessor : IFontAccessor<FontFamily, FontFace>
  {
    /// <summary>
    /// This only compiles if FontFamily is a reference type, so the returned ref points into the
    /// given object and writes through it change that object.
    /// </summary>
    public ref FontFace GetFamily(FontFamily font) => ref font._family;

    public FontFamily NewFontFamily() => new FontFamily();
  }
}
