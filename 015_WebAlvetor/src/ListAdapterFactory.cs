/*
 * Converts drawing values, read from a list at an index, into the library's own value types. One
 * shared instance implements every selector interface. The static Wrap methods pair that instance
 * with a source list in a wrapper chosen by element type, so the instance itself keeps no per-list
 * state.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ImageGlue9;

internal sealed class ListAdapterFactory : IIndexSelector<PointF>, IIndexSelector<Point>, IPointIndexer<Point>, IListProjector<RectangleF>, IListProjector<Rectangle>, IItemProvider<Rectangle>, IItemLocator<Color>, ISequenceSelector<CharacterRange> {
	private static ListAdapterFactory instance;

	private ListAdapterFactory() {
	}

	public static ListAdapterFactory GetInstance() {
		if (instance == null) {
			ListAdapterFactory created = new ListAdapterFactory();
			// The barrier orders the constructor's writes before the reference is published. Two
			// threads racing here may each build one and the later store wins; the type has no
			// fields to differ.
			Thread.MemoryBarrier();
			instance = created;
		}
		return instance;
	}

	public static PointFList<PointF> WrapCharacterRanges(IList<PointF> list) {
		return new PointFList<PointF>(GetInstance(), list);
	}
	/// <summary>
	/// Overload resolution on the list's element type picks the wrapper; Point lists also have
	/// WrapPointsIndexed, which returns a different wrapper type.
	/// </summary>
	public static PointFList<Point> WrapCharacterRanges(IList<Point> list) {
		return new PointFList<Point>(GetInstance(), list);
	}
	public static PointIndexedList<Point> WrapPointsIndexed(IList<Point> list) {
		return new PointIndexedList<Point>(GetInstance(), list);
	}
	public static RectFList<RectangleF> WrapCharacterRanges(IList<RectangleF> list) {
		return new RectFList<RectangleF>(GetInstance(), list);
	}
	public static RectFList<Rectangle> WrapCharacterRanges(IList<Rectangle> list) {
		return new RectFList<Rectangle>(GetInstance(), list);
	}
	public static SequenceView<Rectangle> WrapPointsIndexed(IList<Rectangle> list) {
		return new SequenceView<Rectangle>(GetInstance(), list);
	}
	public static ColorList<Color> WrapCharacterRanges(IList<Color> list) {
		return new ColorList<Color>(GetInstance(), list);
	}
	public static CharRangeList<CharacterRange> WrapCharacterRanges(IList<CharacterRange> list) {
		return new CharRangeList<CharacterRange>(GetInstance(), list);
	}

	public PointD2 SelectSequence(IList<PointF> list, int index) {
		// Reads list[index] directly, so an index outside the list fails as the list's own indexer
		// does.
		return list[index].ToPointV();
	}
	public PointD2 SelectSequence(IList<Point> list, int index) {
		return list[index].ToPointV();
	}
	/// <summary>
	/// Explicit interface members are reachable only through the interface type.
	/// </summary>
	PointData IPointIndexer<Point>.GetItem(IList<Point> list, int index) {
		return list[index].ToPointVInt();
	}
	public BoundingRect SelectSequence(IList<RectangleF> list, int index) {
		return list[index].ToRectV();
	}
	public BoundingRect SelectSequence(IList<Rectangle> list, int index) {
		return list[index].ToRectV();
	}
	Item IItemProvider<Rectangle>.GetItem(IList<Rectangle> list, int index) {
		return list[index].ToRectVInt();
	}
	public ColorValue3 SelectSequence(IList<Color> list, int index) {
		return list[index].ToColorV();
	}
	public IndexRange SelectSequence(IList<CharacterRange> list, int index) {
		return list[index].ToIndexRange();
	}

	[StructLayout(LayoutKind.Auto)]
	public struct FontAccessor : IFontAccessor<FontFamily, FontVariant> {
		/// <summary>
		/// Returns a reference into the font, so writes through it change that font's _family
		/// field.
		/// </summary>
		public ref FontVariant GetFamily(FontFamily font) {
			return ref font._family;
		}
		public FontFamily NewFontFamily() {
			return new FontFamily();
		}
	}
}
