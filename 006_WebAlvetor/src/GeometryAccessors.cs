/*
 * A single stateless object implements several list-reader interfaces, each converting the element
 * at an index of a point, rectangle, color or character-range list into another value type. The
 * static Wrap methods pair this shared instance with a caller's list inside a view object, and
 * those views read elements through the ItemAt and explicit GetItem methods. Point and Rectangle
 * lists each have two readings: a floating form through ItemAt and an integer form through the
 * explicit interface methods.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ImageGlue9;

internal sealed class GeometryAccessors : IListItemSelector<PointF>, IListItemSelector<Point>, IItemReader<Point>, IListItemResolver<RectangleF>, IListItemResolver<Rectangle>, IListAccessor<Rectangle>, IListRowSelector<Color>, ILookup<CharacterRange>
{
   /// <summary>
   /// Returns a FontFamily's face by reference, so a caller can read or replace it in place, and
   /// creates empty families.
   /// </summary>
   [StructLayout(LayoutKind.Auto)]
   public struct FontAccessor : IFontAccessor<FontFamily, FontFace>
   {
      public ref FontFace GetFamily(FontFamily font)
      {
         return ref font._family;
      }

      public FontFamily NewFontFamily()
      {
         return new FontFamily();
      }
   }

   private static GeometryAccessors _instance;

   private GeometryAccessors()
   {
   }

   /// <summary>
   /// Lazy creation without a lock. Racing threads may each build an instance and only one
   /// publication wins, which does no harm because the object holds no state. The barrier keeps
   /// construction from being reordered after the assignment to the static field.
   /// </summary>
   public static GeometryAccessors GetInstance()
   {
      if (_instance == null)
      {
         GeometryAccessors value = new GeometryAccessors();
         Thread.MemoryBarrier();
         _instance = value;
      }
      return _instance;
   }

   public static IndexedView<PointF> WrapCharRanges(IList<PointF> items)
   {
      return new IndexedView<PointF>(GetInstance(), items);
   }

   public static IndexedView<Point> WrapCharRanges(IList<Point> items)
   {
      return new IndexedView<Point>(GetInstance(), items);
   }

   public static ListView<Point> WrapPointsView(IList<Point> items)
   {
      return new ListView<Point>(GetInstance(), items);
   }

   public static IndexedListView<RectangleF> WrapCharRanges(IList<RectangleF> items)
   {
      return new IndexedListView<RectangleF>(GetInstance(), items);
   }

   public static IndexedListView<Rectangle> WrapCharRanges(IList<Rectangle> items)
   {
      return new IndexedListView<Rectangle>(GetInstance(), items);
   }

   public static ListAccessor<Rectangle> WrapPointsView(IList<Rectangle> items)
   {
      return new ListAccessor<Rectangle>(GetInstance(), items);
   }

   public static ItemListView<Color> WrapCharRanges(IList<Color> items)
   {
      return new ItemListView<Color>(GetInstance(), items);
   }

   public static ListView2<CharacterRange> WrapCharRanges(IList<CharacterRange> items)
   {
      return new ListView2<CharacterRange>(GetInstance(), items);
   }

   public Point2D ItemAt(IList<PointF> list, int index)
   {
      return list[index].ToPointV();
   }

   public Point2D ItemAt(IList<Point> list, int index)
   {
      return list[index].ToPointV();
   }

   /// <summary>
   /// Integer reading for Point lists, reached only through IItemReader&lt;Point&gt;; ItemAt gives
   /// the Point2D form.
   /// </summary>
   IntPoint2 IItemReader<Point>.GetItem(IList<Point> list, int index)
   {
      return list[index].ToPointVInt();
   }

   public RectangleD ItemAt(IList<RectangleF> list, int index)
   {
      return list[index].ToRectV();
   }

   public RectangleD ItemAt(IList<Rectangle> list, int index)
   {
      return list[index].ToRectV();
   }

   /// <summary>
   /// Integer reading for Rectangle lists, reached only through IListAccessor&lt;Rectangle&gt;,
   /// alongside the RectangleD form that ItemAt returns.
   /// </summary>
   Margins IListAccessor<Rectangle>.GetItem(IList<Rectangle> list, int index)
   {
      return list[index].ToRectVInt();
   }

   public ColorValue ItemAt(IList<Color> list, int index)
   {
      return list[index].ToColorV();
   }

   public GridPoint ItemAt(IList<CharacterRange> list, int index)
   {
      return list[index].ToIndexRange();
   }
}
