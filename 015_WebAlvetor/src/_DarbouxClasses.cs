/*
 * Holds a set of unrelated small types: two script operators that read operands from an
 * EvalContext and return either a value or the first error met, a colour adjustment that keeps a
 * factor and a byte offset per channel, XML-driven layer and resource nodes, two interpolation
 * ranges, URL splitting helpers, a tri-state boolean binding, and ListSegment, a live window onto
 * part of another IList. The types share no state, and each works only through the context, reader
 * or list passed to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

sealed class LessThanOperator2 : OperatorBase
{
	public LessThanOperator2()
	{
	}


	public override string ToString()
	{
		return @"brighter(a,b)";
	}


	public override OperatorKind Id
	{
		get { return OperatorKind.Less; }
	}


	/// <summary>
	/// Pulls both operands, then turns each one into a number, and stops at the first step that
	/// reports an error by passing it to args.Error. Only if all three steps succeed is the
	/// comparison made. As with any double comparison, a NaN on either side gives false.
	/// </summary>
	public override ScriptValue Execute(EvalContext args)
	{
		ScriptValue	aValue0, aValue1;

		ScriptValue	aResult = args.GetOperands(out aValue0, out aValue1);

		if (aResult != null)
			return args.Error(aResult);

		double	aWeight0;

		aResult = aValue0.GetNumber(args, out aWeight0);

		if (aResult != null)
			return args.Error(aResult);

		double	aWeight1;

		aResult = aValue1.GetNumber(args, out aWeight1);

		if (aResult != null)
			return args.Error(aResult);

		return args.Result(aWeight0 < aWeight1);
	}
}


sealed class AsciiToCharOperator : OperatorBase
{
	public AsciiToCharOperator()
	{
	}


	public override string ToString()
	{
		return @"chr(a)";
	}


	public override OperatorKind Id
	{
		get { return OperatorKind.AsciiToChar; }
	}


	public override ScriptValue Execute(EvalContext args)
	{
		return Evaluate(args);
	}


	/// <summary>
	/// Static so that it can be called without an operator instance; Execute just forwards here.
	/// The number goes through EvalContext.ToInt and is then cast to char, so an integer of 65
	/// gives the one-character string "A".
	/// </summary>
	static public ScriptValue	Evaluate(EvalContext args)
	{
		double	aWeight;
		ScriptValue	aResult = args.GetNumber(out aWeight);

		if (aResult != null)
			return args.Error(aResult);

		return args.Result(((char)EvalContext.ToInt(aWeight)).ToString());
	}
}


/// <summary>
/// Per-channel colour adjustment: each channel is scaled by its factor and then shifted by its
/// offset. Offsets are in byte units (0..255 scale), while the factors come from FocalPoint values.
/// </summary>
struct	RgbaColor : IRenderContext
{
	public FocalPoint	Red;
	public FocalPoint	Green;
	public FocalPoint	Blue;
	public FocalPoint	Alpha;
	public short	RedOffset;
	public short	GreenOffset;
	public short	BlueOffset;
	public short	AlphaOffset;


	public CanvasKind GetCanvas()
	{
		return CanvasKind.Rgb;
	}


	public ValueProcessor GetMatrix()
	{
		return new ColorTransform(ref this);
	}


	/// <summary>
	/// Presents the adjustment as a 4x4 matrix plus an offset vector. Only the diagonal holds
	/// factors, and every other cell is zero, which is why IsSeparable and IsLinear can return
	/// true. The offsets are divided by 255 to move them into the 0..1 range the matrix works in.
	/// </summary>
	void IRenderContext.ReadCoefficients(out double m00, out double m01, out double m02, out double m03,
		out double m10, out double m11, out double m12, out double m13,
		out double m20, out double m21, out double m22, out double m23,
		out double m30, out double m31, out double m32, out double m33,
		out double o0, out double o1, out double o2, out double o3)
	{
		m00 = Red.GetCoefficient();
		m10 = m03 = m02 = m01 = 0.0;
		m11 = Green.GetCoefficient();
		m21 = m20 = m13 = m12 = 0.0;
		m22 = Blue.GetCoefficient();
		m32 = m31 = m30 = m23 = 0.0;
		m33 = Alpha.GetCoefficient();
		o0 = RedOffset / 255.0;
		o1 = GreenOffset / 255.0;
		o2 = BlueOffset / 255.0;
		o3 = AlphaOffset / 255.0;
	}


	/// <summary>
	/// Works in byte space, unlike ReadCoefficients: channel * factor + offset, then
	/// MathHelper.ToByte. For example, a red factor of 0.5 with R = 200 and RedOffset = 10 gives
	/// 110.
	/// </summary>
	public ColorValue2 Transform(ColorValue2 aColor)
	{
		return ColorValue2.FromArgb(MathHelper.ToByte(Alpha.GetValue() * aColor.A + AlphaOffset),
			MathHelper.ToByte(Red.GetValue() * aColor.R + RedOffset),
			MathHelper.ToByte(Green.GetValue() * aColor.G + GreenOffset),
			MathHelper.ToByte(Blue.GetValue() * aColor.B + BlueOffset));
	}


	/// <summary>
	/// True only when all offsets are zero and all four factors are one, which means Transform
	/// would leave the colour unchanged.
	/// </summary>
	public bool IsClipped()
	{
		return RedOffset == 0 && GreenOffset == 0 && BlueOffset == 0 && AlphaOffset == 0 &&
			Red.IsOne() && Green.IsOne() && Blue.IsOne() && Alpha.IsOne();
	}


	/// <summary>
	/// Uses the same alpha sum as GetOpacity, but without clamping. The threshold sits just below
	/// 1.0, so a sum that falls a rounding step short of 1.0 still counts.
	/// </summary>
	public bool IsTransparent()
	{
		return Alpha.GetValue() + AlphaOffset / 255.0 >= 0.9999999999999998;
	}


	bool IRenderContext.IsSeparable()
	{
		return true;
	}


	bool IRenderContext.IsLinear()
	{
		return true;
	}


	/// <summary>
	/// Alpha factor plus the alpha offset scaled to 0..1, clamped to [0, 1]. For example, a factor
	/// of 0.5 with an offset of 51 gives 0.7, and a factor of 0.9 with an offset of 51 gives 1.0.
	/// </summary>
	public double GetOpacity()
	{
		double	aOpacity = Alpha.GetValue() + AlphaOffset / 255.0;

		if (aOpacity >= 1.0)
			return 1.0;

		if (aOpacity <= 0.0)
			return 0.0;

		return aOpacity;
	}


	/// <summary>
	/// Returns every channel to a factor of one and an offset of zero, after which IsClipped
	/// returns true.
	/// </summary>
	public void Reset()
	{
		Red.SetOne();
		Green.SetOne();
		Blue.SetOne();
		Alpha.SetOne();
		RedOffset = 0;
		GreenOffset = 0;
		BlueOffset = 0;
		AlphaOffset = 0;
	}
}


sealed class UnitNode : Geometry
{
	public UnitNode()
	{
		SetSource(NativeInvoker2.Source.Unit);
	}
}


sealed class CachedLayer : CompositeNode
{
	private XmlAttributeMap	attributes;


	/// <summary>
	/// isEnabled is cleared before the attributes and children are read, so the layer starts out
	/// disabled.
	/// </summary>
	public CachedLayer(ElementBase2 aElement) : base(aElement, new CompositeNode.CompositeState())
	{
		isEnabled = false;
		ReadAttributes();
	}


	/// <summary>
	/// The attributes are pushed onto the reader context while the children are read into children,
	/// then popped again. The push and pop must stay paired, or later reads would see this
	/// element's attributes.
	/// </summary>
	public override void ReadAttributes()
	{
		attributes = reader.GetContext().PushAttributes(element);
		reader.ReadChildren(StringTable.Get(1990287323), this, children);
		reader.GetContext().PopAttributes();
	}


	/// <summary>
	/// The saved attributes are registered only for the duration of base.Prepare, and the context
	/// is reset afterwards. Both steps are skipped when ReadAttributes found no attributes.
	/// </summary>
	protected override void Prepare(ParseContext2 context, ElementBase2.Cursor cursor)
	{
		if (attributes != null)
			context.Register(attributes);

		base.Prepare(context, cursor);

		if (attributes != null)
			context.Reset();
	}


	public sealed override void Apply(ContentStreamWriter writer, PageState state, DrawArgs args)
	{
	}
}


/// <summary>
/// Base for resources that carry a DocumentContext and an XmlDocument. Subclasses supply glyph
/// rendering, XML output, a font id and bounds.
/// </summary>
abstract class XmlBackedResource<TBuilder, TData> : RendererBase, IDisposable where TBuilder : Codecs.Builder<TBuilder, TData>, new()
{
	protected DocumentContext<TBuilder, TData>	context;
	protected XmlDocument	document;


	public abstract string CreateRenderedGlyph(NativeInvoker2 invoker, in FieldSpec.FieldValue value);
	public abstract bool WriteToXml(XmlElement element);
	public abstract uint GetFontIdentifier();
	public abstract double GetBoundsLeft();
	public abstract double GetBoundsTop();
	public abstract double GetBoundsRight();
	public abstract double GetBoundsBottom();


	protected XmlBackedResource()
	{
	}


	/// <summary>
	/// The finalizer passes false and Dispose passes true, so overrides of SetIsDirty can tell an
	/// explicit dispose apart from finalization. Dispose also suppresses the finalizer.
	/// </summary>
	~XmlBackedResource()
	{
		SetIsDirty(false);
	}


	public void Dispose()
	{
		SetIsDirty(true);
		GC.SuppressFinalize(this);
	}


	protected virtual void SetIsDirty(bool disposing)
	{
		GC.KeepAlive(this);
	}


	public virtual void SetName(string name)
	{
	}


	public virtual IDrawSession GetRoot()
	{
		return null;
	}


	/// <summary>
	/// Reads through context, so it needs context to have been set before it is called.
	/// </summary>
	public PageLayoutWriter GetStoreSource()
	{
		return context.GetLayoutWriter();
	}


	public DocumentContext<TBuilder, TData> GetStore()
	{
		return context;
	}


	public virtual bool IsFlat()
	{
		return false;
	}
}


sealed class FlagNode : FlaggedNode
{
	public GeometryHitTester	Flag;


	public FlagNode()
	{
	}


	public override AtomKind Kind
	{
		get { return AtomKind.Flag; }
	}
}


struct	ValueRange
{
	public FocalPoint	Minimum;
	public FocalPoint	Maximum;


	/// <summary>
	/// Maps a ushort position onto the span between the current Minimum and Maximum values by using
	/// Interpolator.
	/// </summary>
	public double Interpolate(ushort position)
	{
		return Interpolator.Interpolate(position, Minimum.GetValue(), Maximum.GetValue());
	}
}


sealed class ListNode : BaseOperand
{
	public OperandItem[]	items;


	public ListNode()
	{
	}


	public override AtomKind Kind
	{
		get { return AtomKind.List; }
	}
}


struct	UShortRange
{
	public ushort	Low;
	public ushort	High;


	public double Interpolate(ushort position)
	{
		return Interpolator.Interpolate(position, (double)Low, (double)High);
	}
}


static class UrlParts
{
	/// <summary>
	/// Returns everything after the first '?', or an empty string if there is none. For example,
	/// "a?b?c" gives "b?c". A null url throws, because IndexOf is called on it.
	/// </summary>
	public static string GetQuery(string url)
	{
		if (url.IndexOf('?') == -1)
			return string.Empty;

		return url.Substring(url.IndexOf('?') + 1);
	}


	/// <summary>
	/// The counterpart of GetQuery: it returns the text before the first '?', or the whole url when
	/// there is no '?'.
	/// </summary>
	public static string GetPath(string url)
	{
		if (url.IndexOf('?') == -1)
			return url;

		return url.Substring(0, url.IndexOf('?'));
	}
}


sealed class BooleanOption : BoundValue
{
	/// <summary>
	/// Null means unset, and Text returns null in that case.
	/// </summary>
	public readonly bool?	Value;


	private BooleanOption(ObjectReference owner, string name, bool? value) : base(owner, name)
	{
		Value = value;
	}


	private BooleanOption(BooleanOption source, BindingPath[] path) : base(source, path)
	{
		Value = source.Value;
	}


	/// <summary>
	/// The two unset builders differ only in their Options2 value, and so do the false and true
	/// builders. All four share one default owner and one name.
	/// </summary>
	public static readonly ExpressionBuilder	Unset = Create(BoundValue.GetDefaultReference(), StringTable.Get(1990522475), Options2.None, null);
	public static readonly ExpressionBuilder	UnsetSecond = Create(BoundValue.GetDefaultReference(), StringTable.Get(1990522475), Options2.Inherit, null);
	public static readonly ExpressionBuilder	FalseValue = Create(BoundValue.GetDefaultReference(), StringTable.Get(1990522475), Options2.None, false);
	public static readonly ExpressionBuilder	TrueValue = Create(BoundValue.GetDefaultReference(), StringTable.Get(1990522475), Options2.Inherit, true);


	public override Mode ValueMode
	{
		get { return Mode.Boolean; }
	}


	/// <summary>
	/// Each of the two set states maps to its own string from StringTable.
	/// </summary>
	public override string Text
	{
		get
		{
			if (Value.HasValue)
			{
				if (!Value.Value)
					return StringTable.Get(1990524855);

				return StringTable.Get(1990524859);
			}

			return null;
		}
	}


	private static ExpressionBuilder Create(ObjectReference owner, string name, Options2 options, bool? value)
	{
		return new BoundValue.Binding(new BooleanOption(owner, name, value), options);
	}


	public static ExpressionBuilder CreateDefault(ObjectReference owner)
	{
		return Create(owner, StringTable.Get(1990522475), Options2.None, null);
	}
}


/// <summary>
/// A live view onto the items from offset to offset + count - 1 of another list. Reads and writes
/// go straight to that list. Adding or removing items through the segment changes the underlying
/// list and adjusts count, but offset stays as it is. The constructor and SetRange do not check the
/// range.
/// </summary>
sealed class ListSegment<T> : IList<T>
{
	private IList<T>	list;
	private int	offset;
	private int	count;


	public ListSegment(IList<T> aList, int aOffset, int aCount)
	{
		list = aList;
		offset = aOffset;
		count = aCount;
	}


	public int Count
	{
		get { return count; }
	}


	public bool IsReadOnly
	{
		get { return list.IsReadOnly; }
	}


	/// <summary>
	/// The index is relative to the segment, so index 0 is list[offset]. Indexes outside 0..count-1
	/// throw, even when they would be valid in the underlying list.
	/// </summary>
	public T this[int index]
	{
		get
		{
			if (index < 0 || index >= count)
				throw new IndexOutOfRangeException(StringTable.Get(1990644223));

			return list[offset + index];
		}
		set
		{
			if (index < 0 || index >= count)
				throw new IndexOutOfRangeException(StringTable.Get(1990644223));

			list[offset + index] = value;
		}
	}


	public void SetRange(int aOffset, int aCount)
	{
		offset = aOffset;
		count = aCount;
	}


	/// <summary>
	/// When the segment covers the whole list, the list is cleared directly. Otherwise only the
	/// covered items are removed: with RemoveRange on a List&lt;T&gt;, or with RemoveAt from the
	/// end backwards, so that the indexes still to be removed do not shift.
	/// </summary>
	public void Clear()
	{
		if (count <= 0)
			return;

		if (offset == 0 && count == list.Count)
		{
			list.Clear();
			return;
		}

		List<T>	aList = list as List<T>;

		if (aList != null)
			aList.RemoveRange(offset, count);
		else
		{
			int	i = offset + count;

			while (i > offset)
			{
				i--;
				list.RemoveAt(i);
			}
		}

		count = 0;
	}


	/// <summary>
	/// Most of the segment-aware members share this order: an empty segment first, then a segment
	/// that covers the whole list and is delegated as is, then the ranged overloads for arrays and
	/// List&lt;T&gt;, and finally a manual scan using the default equality comparer.
	/// </summary>
	public bool Contains(T item)
	{
		if (count <= 0)
			return false;

		if (offset == 0 && count == list.Count)
			return list.Contains(item);

		T[]	aArray = list as T[];

		if (aArray != null)
			return Array.IndexOf<T>(aArray, item, offset, count) >= 0;

		List<T>	aList = list as List<T>;

		if (aList != null)
			return aList.IndexOf(item, offset, count) >= 0;

		EqualityComparer<T>	aComparer = EqualityComparer<T>.Default;

		for (int i = offset;  i < offset + count;  i++)
		{
			if (aComparer.Equals(list[i], item))
				return true;
		}

		return false;
	}


	/// <summary>
	/// Inserts just past the segment's last item, so any items after the segment move up one place
	/// in the underlying list.
	/// </summary>
	public void Add(T item)
	{
		list.Insert(offset + count, item);
		count++;
	}


	/// <summary>
	/// Removes only the first match inside the segment. A match in the list outside the segment is
	/// ignored, and the method returns false.
	/// </summary>
	public bool Remove(T item)
	{
		if (list.IsReadOnly)
			throw new NotSupportedException();

		if (count <= 0)
			return false;

		if (offset == 0 && count == list.Count)
		{
			if (!list.Remove(item))
				return false;

			count--;
			return true;
		}

		int	aIndex;
		List<T>	aList = list as List<T>;

		if (aList != null)
		{
			aIndex = aList.IndexOf(item, offset, count);

			if (aIndex < 0)
				return false;
		}
		else
		{
			EqualityComparer<T>	aComparer = EqualityComparer<T>.Default;

			for (aIndex = offset;  aIndex < offset + count;  aIndex++)
			{
				if (aComparer.Equals(list[aIndex], item))
					break;
			}

			if (aIndex >= offset + count)
				return false;
		}

		list.RemoveAt(aIndex);
		count--;
		return true;
	}


	/// <summary>
	/// The checks run only when count is greater than zero, so an empty segment returns without
	/// looking at array at all. The target must have room for count items starting at arrayIndex.
	/// </summary>
	public void CopyTo(T[] array, int arrayIndex)
	{
		if (count <= 0)
			return;

		if (array == null)
			throw new ArgumentNullException(StringTable.Get(1990643740));

		if (arrayIndex < 0 || arrayIndex >= array.Length)
			throw new IndexOutOfRangeException(StringTable.Get(1990643751));

		if (arrayIndex + count > array.Length)
			throw new ArgumentException(StringTable.Get(1990508090), StringTable.Get(1990643777));

		if (offset == 0 && count == list.Count)
		{
			list.CopyTo(array, arrayIndex);
			return;
		}

		T[]	aArray = list as T[];

		if (aArray != null)
		{
			Array.Copy(aArray, offset, array, arrayIndex, count);
			return;
		}

		List<T>	aList = list as List<T>;

		if (aList != null)
		{
			aList.CopyTo(offset, array, arrayIndex, count);
			return;
		}

		for (int i = 0;  i < count;  i++)
			array[arrayIndex + i] = list[offset + i];
	}


	/// <summary>
	/// The result is relative to the segment. For example, with offset 3, a match at list index 5
	/// returns 2.
	/// </summary>
	public int IndexOf(T item)
	{
		if (count <= 0)
			return -1;

		if (offset == 0 && count == list.Count)
			return list.IndexOf(item);

		T[]	aArray = list as T[];

		if (aArray != null)
		{
			int	aIndex = Array.IndexOf<T>(aArray, item, offset, count);
			return aIndex < 0 ? -1 : aIndex - offset;
		}

		List<T>	aList = list as List<T>;

		if (aList != null)
		{
			int	aIndex = aList.IndexOf(item, offset, count);
			return aIndex < 0 ? -1 : aIndex - offset;
		}

		EqualityComparer<T>	aComparer = EqualityComparer<T>.Default;

		for (int i = offset;  i < offset + count;  i++)
		{
			if (aComparer.Equals(list[i], item))
				return i - offset;
		}

		return -1;
	}


	/// <summary>
	/// Allows index == count, which appends at the end of the segment just as Add does.
	/// </summary>
	public void Insert(int index, T item)
	{
		if (index < 0 || index > count)
			throw new IndexOutOfRangeException(StringTable.Get(1990644223));

		list.Insert(offset + index, item);
		count++;
	}


	public void RemoveAt(int index)
	{
		if (index < 0 || index >= count)
			throw new IndexOutOfRangeException(StringTable.Get(1990644223));

		list.RemoveAt(offset + index);
		count--;
	}


	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}


	/// <summary>
	/// The items are read by index on each step, so changes to the list while enumerating show up
	/// in the values that are returned.
	/// </summary>
	public IEnumerator<T> GetEnumerator()
	{
		for (int i = offset;  i < offset + count;  i++)
			yield return list[i];
	}
}
