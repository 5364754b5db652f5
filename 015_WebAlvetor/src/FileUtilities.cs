/// <summary>
/// Gathers several helpers: an XML writer for a container node and its nested elements, a
/// calculator that derives period, accumulated and bounding values from a curve resource and a
/// transform matrix, a null atom, an overlap lookup over sortable ranges, a list view that converts
/// items between two types on demand, file and stream reading and copying routines, and two element
/// classes that check their named properties while being written. The types share no state, though
/// most draw names and messages from StringTable. FileUtilities sends paths that
/// PathUtil.TryResolveDrive accepts through NativeFileApi.CreateFile and others through the managed
/// file APIs, and it moves data in chunks of at most 32768 bytes.
/// </summary>
internal sealed class ContainerNode : ElementBase
{
	private AffineMatrix3 target;

	private ContainerNode.ReferenceKind kind;

	private ContentNode2 body;

	private string label;

	private System.Collections.Generic.List<ElementBase> children = new System.Collections.Generic.List<ElementBase>();

	public ContainerNode()
	{
	}

	public override void WriteXml(ValueSource source, System.Xml.XmlWriter writer)
	{
		// Writes the element with the default AliasTarget, so neither alias branch adds anything.
		WriteXml(source, writer, default(AliasTarget));
	}

	public void WriteXml(ValueSource source, System.Xml.XmlWriter writer, AliasTarget alias)
	{
		writer.WriteStartElement(StringTable.Get(1990335697));
		if (alias != null)
		{
			writer.WriteAttributeString(StringTable.Get(1990335718), StringTable.Get(1990520510), null, StringTable.Get(1990335722));
		}
		// Base attributes come before the optional ones below; each optional attribute is written
		// only when it differs from its default, so a node with opacity 1.0, Default kind, no
		// target and no label adds nothing here.
		WriteAttributes(source, writer);
		if (GetOpacity() != 1.0)
		{
			writer.WriteAttributeString(StringTable.Get(1990335592), NumberFormatter.Format(GetOpacity()));
		}
		if (GetKind() != ReferenceKind.Default)
		{
			// The enum member name is written as text, so renaming a ReferenceKind member changes
			// the XML output.
			writer.WriteAttributeString(StringTable.Get(1990333232), GetKind().ToString());
		}
		if (GetTarget() != null)
		{
			writer.WriteAttributeString(StringTable.Get(1990333269), GetTarget().ToString());
		}
		if (GetLabel() != null)
		{
			writer.WriteAttributeString(StringTable.Get(1990333283), GetLabel());
		}
		if (alias != null)
		{
			writer.WriteStartElement(StringTable.Get(1990333302));
			alias.WriteTo(source, writer);
			writer.WriteEndElement();
		}
		// A label takes precedence over the body: when both are set, only the label attribute is
		// written.
		if (GetBody() != null && GetLabel() == null)
		{
			writer.WriteStartElement(StringTable.Get(1990333325));
			GetBody().WriteXml(source, writer);
			writer.WriteEndElement();
		}
		if (GetMask() != null)
		{
			writer.WriteStartElement(StringTable.Get(1990333343));
			GetMask().WriteXml(source, writer);
			writer.WriteEndElement();
		}
		foreach (ElementBase child in GetChildren())
		{
			// A nested ContainerNode with no children is left out entirely, along with its
			// attributes, body and mask; every other child type is always written.
			if (!(child is ContainerNode) || (child as ContainerNode).GetChildren().Count != 0)
			{
				child.WriteXml(source, writer);
			}
		}
		writer.WriteEndElement();
		// Runs after the end tag is closed, so it sees the writer positioned after this element.
		ElementBase.FinishElement(writer);
	}

	public System.Collections.Generic.List<ElementBase> GetChildren()
	{
		return children;
	}

	public AffineMatrix3 GetTarget()
	{
		return target;
	}

	public void SetTarget(AffineMatrix3 value)
	{
		target = value;
	}

	public ContainerNode.ReferenceKind GetKind()
	{
		return kind;
	}

	public void SetKind(ContainerNode.ReferenceKind value)
	{
		kind = value;
	}

	public ContentNode2 GetBody()
	{
		return body;
	}

	public void SetBody(ContentNode2 value)
	{
		body = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	internal enum ReferenceKind
	{
		Default,
		Aliased
	}
}
internal sealed class BondCalculator<T0, T1> : System.IDisposable where T0 : Codecs.Builder<T0, T1>, new()
{
	private Channel channel;

	private Document2<T0, T1> document;

	private CurveHolder holder;

	private Axis<T0, T1> axis;

	private Matrix2 solver;

	private BoundingBox2 bounds;

	private double initialRate;

	private double total;

	private double periodRate = 0.0d;

	public BondCalculator(Channel sourceChannel, Document2<T0, T1> sourceDocument, Matrix2 matrix)
	{
		channel = sourceChannel;
		document = sourceDocument;
		// The resource found under the channel id must be a CurveHolder; any other type, or no
		// resource, throws.
		holder = document.FindResource(channel.GetId()) as CurveHolder;
		if (holder == null)
		{
			throw new System.InvalidOperationException(StringTable.Get(1990211239));
		}
		axis = document.GetAxis(channel.GetId());
		if (axis == null)
		{
			throw new System.InvalidOperationException(StringTable.Get(1990211284));
		}
		// The solver starts from the curve's own transform and is then combined with the caller's
		// matrix.
		solver = new Matrix2(holder.GetCurve().GetTransform().Values, holder.GetCurve().GetTransform());
		solver.Multiply(matrix);
		Initialize();
	}

	public void Dispose()
	{
	}

	private void ComputeTotal()
	{
		// Total is the sum of all period values, each reduced by the adjustment at the same index
		// while adjustments last, divided by 100; for values [100, 50] and adjustments [20] it is
		// (100 - 20 + 50) / 100 = 1.3.
		double[] adjustments = holder.GetCurve().GetAdjustments();
		total = 0.0d;
		for (int i = 0; i < GetPeriodCount(); i++)
		{
			if (adjustments != null && i < adjustments.Length)
			{
				total -= adjustments[i];
			}
			total += holder.GetCurve().GetValues()[i];
		}
		total /= 100.0d;
	}

	private void Initialize()
	{
		ComputeTotal();
		initialRate = solver.InitialValue;
		// Maps the rectangle spanning 0..total horizontally and the base schedule's low..high
		// vertically through the solver; the resulting bounds back the opening, closing, low and
		// high values.
		solver.TransformRect(0.0d, GetBaseSchedule().GetLow(), total, GetBaseSchedule().GetHigh() - GetBaseSchedule().GetLow(), out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
	}

	public int GetPeriodCount()
	{
		return holder.GetCurve().GetValues().Length;
	}

	public string GetDescription()
	{
		return holder.GetCurve().GetName();
	}

	public double GetPeriodValue(int index)
	{
		double sum = 0.0d;
		if (index >= 0 && index < GetPeriodCount())
		{
			sum += holder.GetCurve().GetValues()[index];
		}
		else if (index != -1)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.Get(1990211320));
		}
		double[] adjustments = holder.GetCurve().GetAdjustments();
		// The adjustment used is one position ahead of the period; with value 50 at index 1 and
		// adjustments [20, 10, 5] the sum is 50 - 5 = 45, giving 0.45 minus offsets[1], times the
		// period rate.
		if (adjustments != null && index + 1 < adjustments.Length)
		{
			sum -= adjustments[index + 1];
		}
		double value = sum / 100.0d;
		if (index >= 0)
		{
			value -= channel.GetOffsets()[index];
		}
		return value * GetPeriodRate();
	}

	public double GetAccumulatedValue(int index)
	{
		// Unlike GetPeriodValue, -1 is rejected here.
		if (index < 0 || index >= GetPeriodCount())
		{
			throw new System.ArgumentOutOfRangeException(StringTable.Get(1990210819));
		}
		double sum = 0.0d;
		double[] adjustments = holder.GetCurve().GetAdjustments();
		// Sums only the periods before index, each less its next adjustment; for values [100, 50]
		// and adjustments [20, 10, 5] at index 2 that is (100 - 10) + (50 - 5) = 135, so the
		// result is (1.35 + offsets[2]) times the rate. Index 0 yields just offsets[0] times the
		// rate.
		for (int i = 0; i < index; i++)
		{
			sum += holder.GetCurve().GetValues()[i];
			if (adjustments != null && i + 1 < adjustments.Length)
			{
				sum -= adjustments[i + 1];
			}
		}
		return (sum / 100.0d + channel.GetOffsets()[index]) * GetPeriodRate();
	}

	public double GetPeriodRate()
	{
		// The rate is cached once it is positive; a zero or negative result is recomputed on every
		// call.
		if (periodRate > 0.0d)
		{
			return periodRate;
		}
		// A curve scale above 1 wins, for example 2.5 gives 2.5; a scale of 1 or less falls back
		// to the solver's scale.
		periodRate = ((!(holder.GetCurve().GetScale() <= 1.0d)) ? holder.GetCurve().GetScale() : solver.GetScale());
		return periodRate;
	}

	internal bool IsOptionAActive()
	{
		return holder.GetCurve().IsOptionA();
	}

	internal bool IsOptionBActive()
	{
		return holder.GetCurve().IsOptionB();
	}

	internal bool IsOptionCActive()
	{
		return holder.GetCurve().IsOptionC();
	}

	public double GetScaledValue()
	{
		// Base schedule value times the period rate.
		return GetBaseSchedule().GetValue() * GetPeriodRate();
	}

	public double GetOpeningValue()
	{
		return bounds.X;
	}

	public double GetClosingValue()
	{
		return bounds.X + bounds.Width;
	}

	public double GetLowValue()
	{
		return bounds.Y;
	}

	public double GetHighValue()
	{
		return bounds.Y + bounds.Height;
	}

	public double GetInitialRate()
	{
		return initialRate;
	}

	public Candidate GetBaseSchedule()
	{
		return axis.GetCandidate();
	}

	public uint GetRevision()
	{
		return holder.GetRevision();
	}

	public Axis<T0, T1> GetSeries()
	{
		return axis;
	}

	public Channel GetInputData()
	{
		return channel;
	}

	public CurveData GetCalculator()
	{
		return holder.GetCurve();
	}

	public Matrix2 GetSolver()
	{
		return solver;
	}
}
[System.ComponentModel.Category("Component")]
internal sealed class NullAtom : WebAlvetor.IG.Atoms.Atom, System.IEquatable<NullAtom>, System.IComparable<NullAtom>
{
	internal NullAtom(AtomData data) : base(data)
	{
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Create a null atom.")]
	public NullAtom()
	{
		// Creates fresh data of the null kind, whereas the internal constructor wraps existing
		// data.
		Data = AtomData.Create(AtomKind2.Null);
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Test whether the two NullAtoms are the same.")]
	public bool Equals(NullAtom other)
	{
		// Equality and ordering both defer entirely to the base Atom.
		return base.Equals(other);
	}

	public int CompareTo(NullAtom other)
	{
		return base.CompareTo(other);
	}
}
internal sealed class MatchIndex
{
	/// <summary>
	/// Kept unsorted while items are added; FindMatch sorts it lazily with RangeItem's own
	/// ordering.
	/// </summary>
	private System.Collections.Generic.List<RangeItem> items = new System.Collections.Generic.List<RangeItem>();

	private bool sorted = false;

	public MatchIndex()
	{
	}

	public void Add(RangeItem item)
	{
		items.Add(item);
		// Any addition clears the sorted flag, so the next lookup sorts again.
		sorted = false;
	}

	public bool ContainsMatch(RangeItem item)
	{
		return FindMatch(item).HasValue;
	}

	public RangeItem? FindMatch(RangeItem item)
	{
		if (!sorted)
		{
			// Sorting happens here, not in Add, so a run of additions costs one sort at the next
			// lookup.
			items.Sort();
			sorted = true;
		}
		int start = items.BinarySearch(item);
		if (start < 0)
		{
			// For a miss, ~start is the insertion point, and stepping back one starts the scan at
			// the preceding item, which may begin before the probe yet reach into it; a return of
			// -3 gives ~(-3) - 1 = 1.
			start = ~start - 1;
		}
		// A negative start here means the probe sorts before every item, or the list is empty; the
		// scan then starts at the first item, which may still begin inside the probe's range.
		if (start < 0)
		{
			start = 0;
		}
		for (int i = start; i < items.Count; i++)
		{
			// Once an item starts after the probe ends, the scan stops and reports no match
			// without checking the remaining items.
			if (items[i].GetStart() > item.GetEnd())
			{
				return null;
			}
			if (items[i].Overlaps(item))
			{
				return new RangeItem?(items[i]);
			}
		}
		return null;
	}
}
/// <summary>
/// Presents an IList of T1 as an IList of T0, wrapping source items on first read and caching the
/// wrappers in a parallel list whose indexes match the source; the cache may be shorter than the
/// source, and missing or null slots are filled on demand.
/// </summary>
internal sealed class LazyConvertedList<T0, T1> : System.Collections.Generic.IList<T0>, System.Collections.Generic.ICollection<T0>, System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable where T0 : class where T1 : class
{
	private System.Collections.Generic.IList<T1> source;

	private LazyConvertedList<T0, T1>.IItemConverter converter;

	private System.Collections.Generic.List<T0> cache;

	public T0 this[int index]
	{
		get
		{
			T0 item = null;
			// Slots beyond the cache or holding null fall through to a fresh conversion.
			if (cache != null && index < cache.Count)
			{
				item = cache[index];
			}
			if (item == null)
			{
				T1 raw = source[index];
				// A null source item is returned as null and never cached.
				if (raw != null)
				{
					if (cache == null)
					{
						cache = new System.Collections.Generic.List<T0>(source.Count);
					}
					if (index < cache.Count)
					{
						cache[index] = (item = converter.Wrap(raw));
					}
					else
					{
						// Pads the cache with nulls up to index so the following Add lands exactly
						// at index; with a cache of 2 and index 5, slots 2 to 4 become null and
						// the wrapper goes to slot 5.
						EnsureCacheSize(index, index + 1);
						cache.Add(item = converter.Wrap(raw));
					}
				}
			}
			return item;
		}
		set
		{
			if (value == null)
			{
				// A null value is stored as default(T1) and only clears a cached slot that already
				// exists.
				source[index] = default(T1);
				if (cache != null && index < cache.Count)
				{
					cache[index] = value;
				}
				return;
			}
			if (cache == null)
			{
				cache = new System.Collections.Generic.List<T0>(source.Count);
			}
			if (index >= cache.Count)
			{
				// Pads to index + 1 slots so the assignment below has a slot to overwrite.
				EnsureCacheSize(index + 1, index + 1);
			}
			// The source receives the unwrapped item while the cache keeps the caller's instance,
			// so a later read returns that same instance.
			source[index] = converter.Unwrap(value);
			cache[index] = value;
		}
	}

	public int Count => source.Count;

	public bool IsReadOnly => source.IsReadOnly;

	public LazyConvertedList(System.Collections.Generic.IList<T1> items, LazyConvertedList<T0, T1>.IItemConverter itemConverter)
	{
		source = items;
		converter = itemConverter;
	}

	private void EnsureCacheSize(int count, int capacity)
	{
		// Capacity is raised to one and a half times the need only when the current capacity falls
		// more than 16 short; with capacity 4 and a need of 30 it becomes 45, and smaller gaps
		// rely on List's own growth.
		if (cache.Capacity + 16 < capacity)
		{
			cache.Capacity = capacity * 3 / 2;
		}
		// Pads with nulls up to count, never shrinking the cache.
		while (count > cache.Count)
		{
			cache.Add(default(T0));
		}
	}

	public void Add(T0 item)
	{
		// A null goes only into the source; the cache simply stays shorter, and that slot is read
		// later as null.
		if (item == null)
		{
			source.Add(default(T1));
			return;
		}
		if (cache == null)
		{
			cache = new System.Collections.Generic.List<T0>(source.Count);
		}
		// Brings the cache up to the source's length first so the new item's cache index equals
		// its source index.
		if (source.Count > cache.Count)
		{
			EnsureCacheSize(source.Count, source.Count + 1);
		}
		source.Add(converter.Unwrap(item));
		cache.Add(item);
	}

	public void Clear()
	{
		source.Clear();
		if (cache != null)
		{
			cache.Clear();
		}
	}

	public bool Contains(T0 item)
	{
		// A non-null item is found only among cached instances, that is, ones already read or
		// stored through this list; null is looked up in the source as default(T1).
		return ((item != null) ? (cache != null && cache.Contains(item)) : source.Contains(default(T1)));
	}

	public void CopyTo(T0[] array, int arrayIndex)
	{
		if (array == null)
		{
			throw new System.ArgumentNullException(StringTable.Get(1990277729));
		}
		// Rejects a negative start or an array without room for every source item.
		if (arrayIndex < 0 || (source != null && array.Length - arrayIndex < source.Count))
		{
			throw new System.ArgumentOutOfRangeException(StringTable.Get(1990277748), arrayIndex, StringTable.Get(1990523623));
		}
		for (int i = 0; i < source.Count; i++)
		{
			// Goes through the indexer, so every item is converted and cached as it is copied.
			array[arrayIndex + i] = this[i];
		}
	}

	public int IndexOf(T0 item)
	{
		// Same rule as Contains: non-null items are searched in the cache only, so an item never
		// cached gives -1.
		if (item != null)
		{
			if (cache != null)
			{
				return cache.IndexOf(item);
			}
			return -1;
		}
		return source.IndexOf(default(T1));
	}

	public void Insert(int index, T0 item)
	{
		if (item == null)
		{
			source.Insert(index, default(T1));
			// The cache is shifted only when it already reaches index, keeping later cached slots
			// aligned with the source.
			if (cache != null && index < cache.Count)
			{
				cache.Insert(index, item);
			}
			return;
		}
		if (cache == null)
		{
			cache = new System.Collections.Generic.List<T0>(source.Count);
		}
		// Pads to index when the cache is shorter, so the Insert below becomes an append at
		// exactly index.
		if (index > cache.Count)
		{
			EnsureCacheSize(index, index + 1);
		}
		source.Insert(index, converter.Unwrap(item));
		cache.Insert(index, item);
	}

	public bool Remove(T0 item)
	{
		int index = IndexOf(item);
		if (index < 0)
		{
			return false;
		}
		RemoveAt(index);
		return true;
	}

	public void RemoveAt(int index)
	{
		source.RemoveAt(index);
		// Removes the cached slot too, when present, so later slots stay aligned with the source.
		if (cache != null && index < cache.Count)
		{
			cache.RemoveAt(index);
		}
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
	{
		return new LazyConvertedList<T0, T1>.ConvertedEnumerator(this);
	}

	private sealed class ConvertedEnumerator : System.Collections.Generic.IEnumerator<T0>, System.Collections.IEnumerator, System.IDisposable
	{
		private LazyConvertedList<T0, T1> list;

		private int position = -1;

		/// <summary>
		/// Reads through the list's indexer, so enumeration converts and caches items lazily and
		/// reflects changes made during iteration.
		/// </summary>
		public T0 Current => list[position];

		object System.Collections.IEnumerator.Current => Current;

		public ConvertedEnumerator(LazyConvertedList<T0, T1> owner)
		{
			list = owner;
		}

		public void Dispose()
		{
		}

		public bool MoveNext()
		{
			// Once position reaches Count it stops advancing, so further calls keep returning
			// false instead of moving past the end.
			return position < list.Count && ++position < list.Count;
		}

		public void Reset()
		{
			position = -1;
		}
	}

	internal interface IItemConverter
	{
		/// <summary>
		/// Converts a stored item into the exposed type; Unwrap goes the other way and is used for
		/// every non-null write.
		/// </summary>
		T0 Wrap(T1 item);

		T1 Unwrap(T0 item);
	}
}
internal static class FileUtilities
{
	public static bool IsValidPath(string path)
	{
		return IsValidPath(path, false);
	}

	/// <summary>
	/// Rejects null or empty paths, any of the characters listed below, a separator in the last
	/// position, and a colon not followed by a separator; "C:\a" passes while "C:" and "a\" fail.
	/// </summary>
	public static bool IsValidPath(string path, bool strictDrive)
	{
		if (string.IsNullOrEmpty(path))
		{
			return false;
		}
		bool seenSeparator = false;
		for (int i = 0; i < path.Length; i++)
		{
			switch (path[i])
			{
			case '*':
			case '<':
			case '>':
			case '?':
			case '"':
			case '|':
				return false;
			case '/':
			case '\\':
				if (i + 1 >= path.Length)
				{
					return false;
				}
				seenSeparator = true;
				break;
			case ':':
				// With strictDrive, a colon past the second character with no earlier separator
				// fails: "ab:\x" passes without strictDrive and fails with it, while "C:\x" passes
				// either way.
				if (i + 1 >= path.Length || ((path[i + 1] != '\\' && path[i + 1] != '/') || (strictDrive && !seenSeparator && i > 1)))
				{
					return false;
				}
				break;
			}
		}
		return true;
	}

	public static bool TryFileExists(string path)
	{
		// Any exception thrown while checking is swallowed and reported as false.
		try
		{
			return FileExists(path);
		}
		catch
		{
		}
		return false;
	}

	public static bool FileExists(string path)
	{
		return System.IO.File.Exists(path);
	}

	public static void ValidateNotEmpty(string value, string name)
	{
		// Besides null or empty, a value equal to one table string is also rejected; the message
		// combines the value and the parameter name.
		if (string.IsNullOrEmpty(value) || value == StringTable.Get(1990523426))
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990642302) + value + StringTable.Get(1990642324) + name + StringTable.Get(1990523426));
		}
	}

	public static string TrimTrailingSeparator(string path)
	{
		// Only a single trailing backslash is removed: "C:\dir\" becomes "C:\dir", while a lone
		// "\" or a path ending in two backslashes is returned unchanged, and a trailing '/' is
		// kept.
		if (path.Length > 1 && path[path.Length - 1] == '\\' && path[path.Length - 2] != '\\')
		{
			return path.Substring(0, path.Length - 1);
		}
		return path;
	}

	public static NativeStream CopyToSeekableStream(System.IO.Stream source)
	{
		// Returns null when the source can already seek, so callers use the source itself;
		// otherwise the copy is returned rewound to position 0.
		if (source.CanSeek)
		{
			return null;
		}
		NativeStream buffer = new NativeStream();
		CopyStream(source, buffer);
		buffer.Position = 0L;
		return buffer;
	}

	public static void SaveStreamToFile(System.IO.Stream source, string path)
	{
		using System.IO.FileStream target = System.IO.File.Create(path);
		CopyStream(source, target);
	}

	public static void CopyStream(System.IO.Stream source, System.IO.Stream target)
	{
		long length = -1L;
		if (source.CanSeek)
		{
			// For a seekable source only the bytes from the current position onward are copied,
			// and nothing happens when none remain.
			length = source.Length - source.Position;
			if (length <= 0)
			{
				return;
			}
		}
		// A non-seekable source passes -1, meaning read until the end, with no practical limit.
		CopyStreamBounded(source, target, length, long.MaxValue);
	}

	public static void CopyStreamBounded(System.IO.Stream source, System.IO.Stream target, long length, long limit)
	{
		// With -1 the length is unknown: reads continue until Read returns 0, and an exception is
		// thrown as soon as the next chunk would take the total past limit.
		if (length == -1L)
		{
			long copied = 0L;
			byte[] buffer = new byte[32768];
			int read;
			while ((read = source.Read(buffer, 0, 32768)) > 0)
			{
				if (read > limit - copied)
				{
					throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990642364));
				}
				copied += read;
				target.Write(buffer, 0, read);
			}
		}
		else
		{
			if (length <= 0)
			{
				return;
			}
			// The buffer is sized from the starting length and each read asks for at most the
			// remaining length, so a copy of 40000 bytes reads up to 32768 and then up to 7232,
			// stopping early if the source runs dry.
			byte[] chunk = new byte[(length >= 32768) ? 32768 : ((int)length)];
			while (true)
			{
				int count = source.Read(chunk, 0, (length >= 32768) ? 32768 : ((int)length));
				if (count <= 0)
				{
					break;
				}
				target.Write(chunk, 0, count);
				length -= count;
				if (length <= 0)
				{
					break;
				}
			}
		}
	}

	public static void WriteNativeBuffer(System.IO.Stream target, System.IntPtr pointer, long length)
	{
		if (length <= 0)
		{
			return;
		}
		byte[] buffer = null;
		// Full 32768-byte chunks are written while more than 32768 bytes remain, so the tail is 1
		// to 32768 bytes; for 70000 two chunks go out and 4464 remain, and for exactly 65536 one
		// chunk goes out and 32768 remain.
		if (length > 32768)
		{
			buffer = new byte[32768];
			do
			{
				NativeMemory.Copy(pointer, buffer, 0, 32768);
				target.Write(buffer, 0, 32768);
				pointer = System.IntPtr.Add(pointer, 32768);
				length -= 32768;
			}
			while (length > 32768);
		}
		int remaining = (int)length;
		if (buffer == null)
		{
			// The chunk buffer is reused for the tail when it exists; a short buffer is allocated
			// only when the loop never ran.
			buffer = new byte[remaining];
		}
		NativeMemory.Copy(pointer, buffer, 0, remaining);
		target.Write(buffer, 0, remaining);
	}

	public static byte[] ReadAllFileBytes(string path)
	{
		if (PathUtil.TryResolveDrive(ref path))
		{
			byte[] data;
			int read;
			using (System.IO.FileStream stream = OpenNativeFileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				// Sized from the file length and filled by one Read call; a shorter read throws
				// instead of returning partial data.
				data = new byte[stream.Length];
				read = stream.Read(data, 0, data.Length);
			}
			if (read != data.Length)
			{
				throw new System.IO.IOException(StringTable.Get(1990642389));
			}
			return data;
		}
		return System.IO.File.ReadAllBytes(path);
	}

	public static byte[] ReadFilePrefix(string path, int count)
	{
		using System.IO.FileStream stream = OpenFileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
		return ReadStreamPrefix(stream, count);
	}

	public static byte[] ReadStreamPrefix(System.IO.Stream stream, int count)
	{
		if (!stream.CanRead)
		{
			throw new System.NotSupportedException(StringTable.Get(1990642430));
		}
		if (!stream.CanSeek)
		{
			throw new System.NotSupportedException(StringTable.Get(1990641949));
		}
		// The starting position is restored in the finally block, even if reading throws, so
		// callers can peek without moving the stream.
		long position = stream.Position;
		try
		{
			// At most count bytes, fewer when the stream is shorter, read from the current
			// position.
			byte[] data = new byte[(stream.Length >= count) ? count : ((int)stream.Length)];
			stream.Read(data, 0, data.Length);
			return data;
		}
		finally
		{
			stream.Position = position;
		}
	}

	public static byte[] ReadStreamFully(System.IO.Stream stream)
	{
		if (!stream.CanRead)
		{
			throw new System.NotSupportedException(StringTable.Get(1990642430));
		}
		// Sized from the full length, so it expects the stream at its start; it keeps reading
		// until the buffer fills or a read returns 0, and any shortfall throws.
		byte[] data = new byte[stream.Length];
		int total = stream.Read(data, 0, data.Length);
		int read = total;
		while (total < data.Length && read > 0)
		{
			read = stream.Read(data, total, data.Length - total);
			total += read;
		}
		if (total != data.Length)
		{
			throw new System.IO.IOException(StringTable.Get(1990641980));
		}
		return data;
	}

	public static Microsoft.Win32.SafeHandles.SafeFileHandle GetSafeHandle(System.IO.FileStream stream)
	{
		try
		{
			// Returns null if reading the handle throws, whereas GetNativeHandle lets the
			// exception through.
			return stream.SafeFileHandle;
		}
		catch
		{
		}
		return null;
	}

	public static System.IntPtr GetNativeHandle(System.IO.FileStream stream)
	{
		return stream.SafeFileHandle.DangerousGetHandle();
	}

	public static System.IO.FileStream OpenFileStream(string path, System.IO.FileMode mode, System.IO.FileAccess access)
	{
		// PathUtil.TryResolveDrive may rewrite path; accepted paths are opened natively and others
		// use FileStream shared for reading.
		if (PathUtil.TryResolveDrive(ref path))
		{
			return OpenNativeFileStream(path, mode, access);
		}
		return new System.IO.FileStream(path, mode, access, System.IO.FileShare.Read);
	}

	[System.Security.SecuritySafeCritical]
	private static System.IO.FileStream OpenNativeFileStream(string path, System.IO.FileMode mode, System.IO.FileAccess access)
	{
		// Only the Read value has the 0x80000000 bit, which ReadWrite's value also carries, so
		// Append is accepted only with Write access.
		uint desiredAccess = (access switch
		{
			System.IO.FileAccess.Read => 2147483648u, 
			System.IO.FileAccess.Write => 1073741824u, 
			_ => 3221225472u, 
		});
		if (mode == System.IO.FileMode.Append && (desiredAccess & 0x80000000u) != 0)
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990642023));
		}
		// Append is passed on as OpenOrCreate, and the end-of-file position is set after the
		// stream is created.
		Microsoft.Win32.SafeHandles.SafeFileHandle safeFileHandle = NativeFileApi.CreateFile(path, desiredAccess, 1u, System.IntPtr.Zero, (uint)((mode != System.IO.FileMode.Append) ? mode : System.IO.FileMode.OpenOrCreate), 128u, System.IntPtr.Zero);
		if (safeFileHandle.IsInvalid)
		{
			int lastWin32Error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
			switch (lastWin32Error)
			{
			// Error code 2 becomes FileNotFoundException, 123 an IOException, and any other code a
			// Win32Exception carrying that code.
			case 2:
				throw new System.IO.FileNotFoundException(StringTable.Get(1990642070), path);
			case 123:
				throw new System.IO.IOException(StringTable.Get(1990642091));
			default:
				throw new System.ComponentModel.Win32Exception(lastWin32Error);
			}
		}
		System.IO.FileStream fileStream = new System.IO.FileStream(safeFileHandle, access);
		if (mode == System.IO.FileMode.Append)
		{
			try
			{
				fileStream.Seek(0L, System.IO.SeekOrigin.End);
			}
			catch
			{
				// The stream is disposed before rethrowing, so a failed seek leaves no open
				// handle.
				fileStream.Dispose();
				throw;
			}
		}
		return fileStream;
	}
}
internal sealed partial class TitledElement : ChoiceFieldBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementGroup6 group;

	public TitledElement()
	{
		// Defaults start enabled; the element constructor below can switch them off.
		SetDefaultsEnabled(true);
	}

	public TitledElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this()
	{
		// Throws ArgumentException when the atom fails validation against the context.
		if (!Validate(atom, context))
		{
			throw new System.ArgumentException(StringTable.Get(1990498551));
		}
	}

	public TitledElement(ParseContext context)
		: this()
	{
		if (!Validate(context))
		{
			throw new System.ArgumentException(StringTable.Get(1990500139));
		}
	}

	public TitledElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
		: this()
	{
		// Default leaves the flag set by this(); only Disabled changes it, and it must happen
		// before InitializeFrom so the copied atom is read with that setting.
		if (mode == InitMode.Enabled)
		{
			SetDefaultsEnabled(true);
		}
		if (mode == InitMode.Disabled)
		{
			SetDefaultsEnabled(false);
		}
		InitializeFrom(source.GetAtom());
	}

	internal override void AddSupportedNames(System.Collections.Generic.List<string> names)
	{
		base.AddSupportedNames(names);
		names.AddRange(new string[1] { StringTable.Get(1990499613) });
	}

	public override ElementFlags ResolveFlags(string name)
	{
		// A non-None flag from the base class wins; otherwise the two names listed here become
		// Required.
		ElementFlags result = base.ResolveFlags(name);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (name == StringTable.Get(1990499613) || name == StringTable.Get(1990477180))
		{
			result = ElementFlags.Required;
		}
		// Indirect and Internal are added to every name this method resolves itself, including
		// names it does not recognise.
		return result | ElementFlags.Indirect | ElementFlags.Internal;
	}

	public override void WriteElement(ElementWriter writer)
	{
		try
		{
			// Returning here still runs the finally block, so Leave is always paired with Enter.
			if (!writer.Enter(this))
			{
				return;
			}
			base.WriteElement(writer);
			SetWriter(writer);
			writer.Enter(StringTable.Get(1990499613));
			// A null title is reported as missing, and any other value than the one expected
			// constant is reported as invalid.
			string text = GetTitle();
			if (text == null)
			{
				writer.ReportMissing();
			}
			if (text != StringTable.Get(1990498782) && text != null)
			{
				writer.ReportInvalid(text);
			}
			writer.Enter(StringTable.Get(1990477180));
			ElementGroup6 elementGroup = GetGroup();
			if (elementGroup != null)
			{
				// A group without an owner makes the writer reset its owner before the group is
				// written.
				if (elementGroup.GetOwner() == null && GetWriter() != null)
				{
					GetWriter().ResetOwner();
				}
				elementGroup.WriteTo(writer);
			}
		}
		catch (System.Exception e)
		{
			// Exceptions are reported to the writer rather than rethrown, so one bad element does
			// not stop the whole write.
			writer.ReportError(this, e);
		}
		finally
		{
			// The writer reference is cleared before Leave on every path.
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public string GetTitle()
	{
		return GetString(StringTable.Get(1990499613));
	}

	public void SetTitle(string value)
	{
		SetString(StringTable.Get(1990499613), value);
	}

	public override void ResetState()
	{
		base.ResetState();
		// Drops the cached group along with the base state.
		group = null;
	}
}
internal sealed partial class ArrayTitledElement : FontElement
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected CompositeElement3 composite;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> values;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RangeElement4 range;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement rectangle;

	public ArrayTitledElement()
	{
		SetDefaultsEnabled(true);
	}

	public ArrayTitledElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this()
	{
		if (!Validate(atom, context))
		{
			throw new System.ArgumentException(StringTable.Get(1990498551));
		}
	}

	public ArrayTitledElement(ParseContext context)
		: this()
	{
		if (!Validate(context))
		{
			throw new System.ArgumentException(StringTable.Get(1990500139));
		}
	}

	public ArrayTitledElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.Enabled)
		{
			SetDefaultsEnabled(true);
		}
		if (mode == InitMode.Disabled)
		{
			SetDefaultsEnabled(false);
		}
		InitializeFrom(source.GetAtom());
	}

	internal override void CollectPropertyNames(System.Collections.Generic.List<string> names)
	{
		base.CollectPropertyNames(names);
		names.AddRange(new string[1] { StringTable.Get(1990499613) });
	}

	public override ElementFlags GetPropertyCode(string name)
	{
		// The base result wins when it is not None; unlike TitledElement, no extra flags are added
		// to the names mapped here.
		ElementFlags result = base.GetPropertyCode(name);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (name == StringTable.Get(1990499613) || name == StringTable.Get(1990497665))
		{
			result = ElementFlags.Required;
		}
		else if (name == StringTable.Get(1990497674))
		{
			result = ElementFlags.ArrayValue;
		}
		else if (name == StringTable.Get(1990497683) || name == StringTable.Get(1990496568))
		{
			result = ElementFlags.Optional;
		}
		else if (name == StringTable.Get(1990496586))
		{
			result = ElementFlags.Inheritable;
		}
		return result;
	}

	public override void Serialize(ElementWriter writer)
	{
		try
		{
			if (!writer.Enter(this))
			{
				return;
			}
			base.Serialize(writer);
			SetWriter(writer);
			writer.Enter(StringTable.Get(1990499613));
			string text = GetKind();
			if (text == null)
			{
				writer.ReportMissing();
			}
			if (text != StringTable.Get(1990483895) && text != null)
			{
				writer.ReportInvalid(text);
			}
			writer.Enter(StringTable.Get(1990497665));
			GetComposite()?.Serialize(writer);
			writer.Enter(StringTable.Get(1990497674));
			System.Collections.Generic.IList<double> list = GetValues();
			if (list != null)
			{
				int count = list.Count;
				try
				{
					// The array element shares the writer only for the range check, and the
					// finally block clears it even if a check throws.
					values.SetWriter(GetWriter());
					for (int i = 0; i < count; i++)
					{
						double value = list[i];
						// Each entry must lie in 0..1; an out-of-range value is reported by its
						// text and checking continues with the rest.
						if (value < 0.0)
						{
							writer.ReportInvalid(value.ToString());
						}
						if (value > 1.0)
						{
							writer.ReportInvalid(value.ToString());
						}
					}
				}
				finally
				{
					values.SetWriter(null);
				}
			}
			writer.Enter(StringTable.Get(1990497683));
			GetRange()?.Serialize(writer);
			writer.Enter(StringTable.Get(1990496568));
			GetRectangle()?.WriteTo(writer);
			writer.Enter(StringTable.Get(1990496586));
			GetText();
		}
		catch (System.Exception e)
		{
			writer.ReportError(this, e);
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public override string GetText()
	{
		return GetString(StringTable.Get(1990496586));
	}

	public override void SetText(string value)
	{
		SetString(StringTable.Get(1990496586), value);
	}

	public override void Reset()
	{
		base.Reset();
		// Clears the four cached sub-elements along with the base state.
		composite = null;
		values = null;
		range = null;
		rectangle = null;
	}
}
