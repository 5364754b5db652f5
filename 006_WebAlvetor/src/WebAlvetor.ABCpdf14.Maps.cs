/*
 * Gathers several helpers of the PDF and element layer. CompositeMatcher tries its children in
 * order against an atom and uses the caller's path list and StatePair as shared scratch space. A
 * child that matches but then fails a check has its path entries and state rolled back to the mark
 * taken on entry. A successful match appends the matcher itself after the child's entries, and
 * PathSequence narrows this by target kind and font mode. TileSource rebuilds DiffSet states of a
 * lookup table at any position from 64-step checkpoints plus a small recency cache. The rest are
 * element classes that walk their keys for a visitor, an ellipse writer, a packed property
 * encoder, a string splitter and small value helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal static class CollectionHelpers
{
	public static bool IsNullOrEmpty<T>(ICollection<T> value)
	{
		// Null and a count of zero are both reported as empty, so callers need no separate null
		// check.
		if (value == null || value.Count <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the list itself, not a new view, when offset is 0 and limit equals Count. For
	/// example, a 10-item list with (0, 10) comes back unchanged, while (2, 5) yields a ListSegment
	/// built over it. In the first case, writes through the result change the original list.
	/// </summary>
	public static IList<T> Slice<T>(IList<T> list, int offset, int limit)
	{
		if (offset != 0 || limit != list.Count)
		{
			IList<T> segment = new ListSegment<T>(list, offset, limit);
			return segment;
		}
		return list;
	}

	public static T[] CloneArray<T>(T[] array)
	{
		// Shallow copy: Array.Copy copies element values, so for reference types both arrays share
		// the same objects. A null array throws on Length.
		T[] destinationArray = new T[array.Length];
		Array.Copy(array, destinationArray, array.Length);
		return destinationArray;
	}
}

internal partial class CompositeMatcher : ExpressionBuilder3
{
	/// <summary>
	/// A null array marks an empty matcher: Apply then returns the matcher itself and
	/// CreateRenderer falls back to the default style.
	/// </summary>
	public readonly ExpressionBuilder3[] Children;

	public CompositeMatcher(AtomFlag flags, params ExpressionBuilder3[] items) : base(flags, null, null)
	{
		Children = items;
	}

	protected CompositeMatcher(AtomFlag flags, FlaggedBase[] flagged, FlagBase[] shadings, ExpressionBuilder3[] items) : base(flags, flagged, shadings)
	{
		Children = items;
	}

	/// <summary>
	/// Builds the shared instances once per type; the static fields below have no initializers, so
	/// they are only set here. Empty and EmptyFlagged differ only in flags and have no children.
	/// </summary>
	static CompositeMatcher()
	{
		CompositeMatcher.Empty = CreateEmpty(0);
		CompositeMatcher.EmptyFlagged = CreateEmpty((AtomFlag)1);
		CompositeMatcher.DgbPair = new CompositeMatcher((AtomFlag)1, new ExpressionBuilder3[]
		{
			AtomType.Discrete,
			RootFilter.FlaggedInstance
		});
		CompositeMatcher.SmjPair = new CompositeMatcher((AtomFlag)1, new ExpressionBuilder3[]
		{
			LookupTableNode.Secondary,
			RootFilter.FlaggedInstance
		});
		CompositeMatcher.QnlStream = new CompositeMatcher(0, new ExpressionBuilder3[]
		{
			ChoiceItem.CreateItem(ExpressionBuilder3.CreateDefaultStyle(), 0, null),
			new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.Stream, 0, null, null)
		});
		CompositeMatcher.QnlStreamFlagged = new CompositeMatcher((AtomFlag)1, new ExpressionBuilder3[]
		{
			ChoiceItem.CreateItem(ExpressionBuilder3.CreateDefaultStyle(), (AtomFlag)1, null),
			new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.Stream, (AtomFlag)1, null, null)
		});
		CompositeMatcher.ActionPair = new CompositeMatcher(0, new ExpressionBuilder3[]
		{
			new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.Action, 0, null, null),
			TemplateCatalog.CreateTemplate(ExpressionBuilder3.CreateDefaultStyle(), 0, new TemplateCatalog.TemplateSpec(-1, new ExpressionBuilder3[]
			{
				new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.Action, (AtomFlag)1, null, null)
			}))
		});
	}

	public override SpecVersion CreateRenderer()
	{
		// Takes the first child's renderer, so the order of Children matters beyond matching.
		if (Children != null)
		{
			return Children[0].CreateRenderer();
		}
		return ExpressionBuilder3.CreateDefaultStyle();
	}

	public override PdfObjectKind CreateLayout()
	{
		return PdfObjectKind.None;
	}

	public override ColorSpaceBase2 CreateStyle()
	{
		return null;
	}

	public override AtomKind CreateFormat()
	{
		return 0;
	}

	public override ExpressionBuilder3 Apply(DocumentContext context, IndirectObject target, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parentAtom, List<ExpressionBuilder3> path, ref ExpressionBuilder3.StatePair state)
	{
		// With no children nothing is checked and the matcher matches itself.
		if (Children == null)
		{
			return this;
		}
		AtomFlags atomFlags;
		ExpressionBuilder3 matched;
		AtomKind kind;
		bool flag;
		ColorSpaceBase2 style;
		// Path length on entry; every rollback trims the path back to this mark so entries added
		// by a rejected child do not leak into the next attempt.
		int mark = path.Count;
		// 8 stands for not read yet: the atom's value is read only when some child first reaches
		// the kind check, and it is never read if every child fails earlier.
		atomFlags = (AtomFlags)8;
		for (int index = 0; index < Children.Length; index++)
		{
			matched = null;
			// Kind 0 means the child has no fixed kind, so it must be applied first and the kind
			// learned from what it matched. A non-zero kind is checked against the atom before the
			// child is applied at all.
			kind = Children[index].CreateFormat();
			if (kind == 0)
			{
				matched = Children[index].Apply(context, target, atom, parentAtom, path, ref state);
				if (matched == null)
				{
					continue;
				}
				// A Secondary style left in state by the child decides the kind; if that style
				// gives kind 0 the match is discarded.
				if (state.Secondary != null)
				{
					kind = state.Secondary.CreateWriter();
					if (kind == 0)
					{
						state.Clear();
						path.RemoveRange(mark, path.Count - mark);
						continue;
					}
				}
				else
				{
					kind = matched.CreateFormat();
					if (kind == 0)
					{
						// Prefers the style already in state over the one the matched node
						// carries.
						style = state.Primary ?? matched.CreateStyle();
						if (style == null)
						{
							// A match with no style that is not a DerivedStyleNode is accepted as
							// is, without any kind check.
							DerivedStyleNode derived = matched as DerivedStyleNode;
							if (derived == null)
							{
								path.Add(this);
								return matched;
							}
							state.Primary = style = context.Resolve(derived.CreateLayout());
						}
						PdfObjectKind previous = PdfObjectKind.None;
						// Follows the chain of value types until a style yields a kind, passing
						// the previous ValueType at each step. The chain stops, and the attempt is
						// rolled back, when the next type equals the current one or is 0. Example:
						// A resolves to B, B to C, and C's writer gives kind 3, so kind 3 is then
						// checked against the atom.
						while ((kind = style.CreateWriter()) == 0)
						{
							PdfObjectKind next = style.ResolveValueType(context, target, atom, parentAtom, previous);
							if (next == style.ValueType || next == 0)
							{
								state.Clear();
								path.RemoveRange(mark, path.Count - mark);
								break;
							}
							previous = style.ValueType;
							style = context.Resolve(next);
						}
						// The chain ended without a kind; state and path were already rolled back
						// inside the loop.
						if (kind == 0)
						{
							continue;
						}
					}
				}
			}
			if (atomFlags == (AtomFlags)8)
			{
				// GC.KeepAlive keeps the atom reachable until after its handle has been read.
				atomFlags = atom.Handle.GetAtomValue();
				System.GC.KeepAlive(atom);
			}
			// Maps each kind to the atom value it accepts: kind 1 needs 7, kinds 2 through 6 need
			// 0 to 4 in turn, kind 7 accepts 5 or 6, and any other kind fails.
			switch (kind)
			{
				case (AtomKind)1:
				{
					flag = atomFlags == (AtomFlags)7;
					break;
				}
				case (AtomKind)2:
				{
					flag = atomFlags == 0;
					break;
				}
				case (AtomKind)3:
				{
					flag = atomFlags == (AtomFlags)1;
					break;
				}
				case (AtomKind)4:
				{
					flag = atomFlags == (AtomFlags)2;
					break;
				}
				case (AtomKind)5:
				{
					flag = atomFlags == (AtomFlags)3;
					break;
				}
				case (AtomKind)6:
				{
					flag = atomFlags == (AtomFlags)4;
					break;
				}
				case (AtomKind)7:
				{
					flag = atomFlags == (AtomFlags)5 || atomFlags == (AtomFlags)6;
					break;
				}
				default:
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				// Children with a fixed kind are applied only now, after the cheap atom check has
				// passed.
				if (matched == null)
				{
					matched = Children[index].Apply(context, target, atom, parentAtom, path, ref state);
				}
				if (matched != null)
				{
					// The matcher is added after its child's own entries, so the path reads from
					// inner to outer.
					path.Add(this);
					return matched;
				}
			}
			// The kind did not fit or the late apply found nothing: clear state and trim the path
			// before the next child.
			state.Clear();
			path.RemoveRange(mark, path.Count - mark);
		}
		return null;
	}

	public static readonly CompositeMatcher Empty;

	public static readonly CompositeMatcher EmptyFlagged;

	public static readonly CompositeMatcher DgbPair;

	public static readonly CompositeMatcher SmjPair;

	public static readonly CompositeMatcher QnlStream;

	public static readonly CompositeMatcher QnlStreamFlagged;

	public static readonly CompositeMatcher ActionPair;

	/// <summary>
	/// No children, so Apply on the result always returns it unchanged.
	/// </summary>
	public static CompositeMatcher CreateEmpty(AtomFlag flags)
	{
		return new CompositeMatcher(flags, null, null, (ExpressionBuilder3[])null);
	}

	/// <summary>
	/// Pairs a ChoiceItem with a stream DerivedStyleNode, both on the given version and flags;
	/// Apply tries the ChoiceItem first.
	/// </summary>
	public static CompositeMatcher CreateStream(SpecVersion version, AtomFlag flags)
	{
		return new CompositeMatcher(flags, new ExpressionBuilder3[]
		{
			ChoiceItem.CreateItem(version, flags, null),
			new DerivedStyleNode(version, PdfObjectKind.Stream, flags, null, null)
		});
	}

	public static CompositeMatcher CreateStreamMasked(SpecVersion version, AtomFlag flags)
	{
		// ~3072 clears the bits 1024 and 2048 for the children only, while the matcher itself
		// keeps the full flags. Example: flags 3073 gives the children 1. The ChoiceItem here uses
		// the default style rather than version.
		AtomFlag maskedFlags = flags & (AtomFlag)(-3073);
		return new CompositeMatcher(flags, new ExpressionBuilder3[]
		{
			ChoiceItem.CreateItem(ExpressionBuilder3.CreateDefaultStyle(), maskedFlags, null),
			new DerivedStyleNode(version, PdfObjectKind.Stream, maskedFlags, null, null)
		});
	}
}

internal struct StringSplitter : IEnumerable<StringSegment>, System.Collections.IEnumerable
{
	private readonly StringSegment source;

	private readonly char[] separators;

	public StringSplitter(StringSegment source, char[] separators)
	{
		this.source = source;
		this.separators = separators;
	}

	public StringSplitter(string value, char[] separators) : this(new StringSegment(value), separators)
	{
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	/// <summary>
	/// Splits lazily: nothing is scanned until enumeration, and each pass starts again from the
	/// beginning. Adjacent separators give empty segments and a leading separator gives an empty
	/// first one. A trailing separator adds none, because the loop stops once position reaches
	/// Length. Example: "a,,b," with ',' yields "a", "", "b". An empty source yields nothing.
	/// </summary>
	public IEnumerator<StringSegment> GetEnumerator()
	{
		int position = 0;
		while (position < this.source.Length)
		{
			int start = position;
			// The result is used as an index into the same segment, since both the slice length
			// and the next position are derived from it.
			int end = this.source.IndexOfAny(this.separators, position);
			if (end < 0)
			{
				// No more separators: the rest of the segment is the last piece, and position
				// moves to the end to stop the loop.
				end = position = this.source.Length;
			}
			else
			{
				position = end + 1;
			}
			yield return this.source.Slice(start, end - start);
		}
	}
}

internal sealed partial class FormControlElement : GroupElement15
{
	public FormControlElement()
	{
	}

	public FormControlElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject) : this()
	{
		// Initialize reporting false is turned into an ArgumentException, so no half-initialized
		// element is returned.
		if (!this.Initialize(atom, indirectObject))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public FormControlElement(IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(indirectObject))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public FormControlElement(WebAlvetor.IG.Elements.Element element, CreateMode mode = 0) : this()
	{
		// Modes 1 and 2 set atom ownership explicitly; mode 0 leaves it as it was.
		if (mode == (CreateMode)1)
		{
			this.SetOwnsAtom(true);
		}
		if (mode == (CreateMode)2)
		{
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(element.GetDocument());
	}

	/// <summary>
	/// Adds three keys after the base class's keys, so the base ones come first.
	/// </summary>
	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42045496),
			ManifestStrings.ResolveString(-42071005),
			ManifestStrings.ResolveString(-42055035)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// The base class wins: a non-zero kind from it is returned before this class's keys are
		// checked. Five keys are known here and all get kind 1; any other key gives the base
		// result, 0.
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0)
		{
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045496)
			|| key == ManifestStrings.ResolveString(-42070790)
			|| key == ManifestStrings.ResolveString(-42071005)
			|| key == ManifestStrings.ResolveString(-42021446)
			|| key == ManifestStrings.ResolveString(-42055035))
		{
			kind = (ElementFlags)1;
		}
		return kind;
	}

	private static class ElementStyles
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory Normal;

		public static WebAlvetor.IG.Elements.Element.ElementFactory Emphasis;
	}

	public override void Accept(ContentVisitor visitor)
	{
		// A return inside try still runs finally, so EndElement is called and the visitor cleared
		// even when BeginElement declines the element. Exceptions go to ReportError and are not
		// rethrown, so the caller's walk continues.
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			// Stores the visitor on the element for the duration of the walk; the finally block
			// clears it.
			this.SetVisitor(visitor);
			// Each value is preceded by its BeginKey, so the visitor sees the keys in a fixed
			// order even when a value is null and nothing follows the key.
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string kind = this.GetKind();
			// A null kind opens a block; one particular kind value is skipped, and any other
			// non-null kind goes to ProcessOperator.
			if (kind == null)
			{
				visitor.BeginBlock();
			}
			if (kind != ManifestStrings.ResolveString(-42070394) && kind != null)
			{
				visitor.ProcessOperator(kind);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
			SimpleElement3 contentElement = this.GetContent();
			if (contentElement != null)
			{
				contentElement.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
			WebAlvetor.IG.Elements.Element parent = this.GetParentElement();
			if (parent != null)
			{
				parent.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42021446));
			this.IsRequired();
			visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
			ChainedElement chained = this.GetContext();
			if (chained != null)
			{
				chained.Accept(visitor);
			}
		}
		catch (System.Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public bool? IsRequired()
	{
		return this.GetBoolValue(ManifestStrings.ResolveString(-42021446));
	}

	public void SetRequired(bool? value)
	{
		this.SetBoolValue(ManifestStrings.ResolveString(-42021446), value);
	}

	/// <summary>
	/// Clears the three element fields after the base class has reset its own.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		this.content = null;
		this.parentElement = null;
		this.context = null;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement3 content;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element parentElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ChainedElement context;
}

internal sealed class StopToken : Operation
{
	public override OperatorKind Kind()
	{
		return OperatorKind.Stop;
	}

	public StopToken() : base()
	{
	}

	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42059605);
	}

	/// <summary>
	/// Stops the evaluator from moving its current object on automatically; the token produces no
	/// expression, so it returns null.
	/// </summary>
	public override Expression2 Accept(Evaluator2 evaluator)
	{
		evaluator.GetCurrentObject().SetAutoAdvance(false);
		return null;
	}
}

internal sealed class PropertySet
{
	public double GetZoom()
	{
		return this.zoom;
	}

	public void SetZoom(double value)
	{
		this.zoom = value;
	}

	public StrokeFlags2 GetStream()
	{
		return this.stroke;
	}

	public void SetStream(StrokeFlags2 value)
	{
		this.stroke = value;
	}

	public FixedPoint3 GetTable()
	{
		return this.table;
	}

	public void SetTable(FixedPoint3 value)
	{
		this.table = value;
	}

	public FillDescriptor GetBuffer()
	{
		return this.buffer;
	}

	/// <summary>
	/// Returns 4 when any stroke bit or a fill kind is set, otherwise the fill descriptor's own
	/// header size.
	/// </summary>
	public int ComputeSize()
	{
		if (this.stroke.GetBits() != 0 || this.buffer.GetFillKind() != 0)
		{
			return 4;
		}
		return this.buffer.GetHeaderSize();
	}

	public PropertySet()
	{
		this.buffer = new FillDescriptor();
	}

	/// <summary>
	/// Returns the number of bytes written. The zoom, scaled by the transform and passed through
	/// ClampToUShort, comes first. Below level 4 only a reference to the fill color follows. From
	/// level 4 on, the stroke bits follow, with the filled bit set when the buffer has a fill kind.
	/// A zero join adds the 2-byte table value, and a filled stroke writes the full fill record
	/// instead of a reference. Example: level 4, join 0, not filled gives 6 plus the reference
	/// size.
	/// </summary>
	public uint Encode(PackedBitWriter writer, int level, ref AffineMap transform)
	{
		writer.WriteUInt16(NumericHelper.ClampToUShort(transform.Scale * this.zoom));
		if (level < 4)
		{
			return 2u + LayerStack.WriteElementRef(writer, level, this.buffer.GetFillColor());
		}
		StrokeFlags2 flags = this.stroke;
		if (this.buffer.GetFillKind() != 0)
		{
			flags.SetFilled(true);
		}
		writer.WriteUInt16(flags.GetBits());
		uint size = 4u;
		if (flags.GetJoin() == 0)
		{
			writer.WriteUInt16(this.table.Raw);
			size = size + 2u;
		}
		if (!flags.IsFilled())
		{
			return size + LayerStack.WriteElementRef(writer, level, this.buffer.GetFillColor());
		}
		return size + this.buffer.WriteRecord(writer, level, ref transform);
	}

	private double zoom;

	private StrokeFlags2 stroke;

	private FixedPoint3 table;

	private FillDescriptor buffer;
}

internal sealed partial class TileSource : ResourceReference
{
	public TileSource(ScriptDocument document, string name, LookupTable table) : base(document, name)
	{
		this.table = table;
	}

	public int GetLength()
	{
		return this.table.Codes.Length;
	}

	public bool IsLoaded()
	{
		return this.loaded;
	}

	public void SetLoaded(bool value)
	{
		this.loaded = value;
	}

	/// <summary>
	/// Size and count both report the table's code count.
	/// </summary>
	public int GetSize()
	{
		return this.GetLength();
	}

	public void SetSize(int value)
	{
	}

	public int GetCount()
	{
		return this.GetSize();
	}

	public void SetCount(int value)
	{
		this.SetSize(value);
	}

	/// <summary>
	/// The name is kept on the owner as its source URI, not on this object.
	/// </summary>
	public string GetName()
	{
		return this.Owner.GetSourceUri();
	}

	public void SetName(string value)
	{
		this.Owner.SetSourceUri(value);
	}

	internal LookupTable GetSource()
	{
		return this.table;
	}

	/// <summary>
	/// Returns the DiffSet state at position seekTo by starting from the nearest known state at or
	/// below it and applying the table from there. Known states come from the 16-entry cache and
	/// from the tile array, which holds one checkpoint per 64 positions. Every cache key is a
	/// multiple of 4 and every tile starts at a multiple of 64, so the start found never lies past
	/// seekTo rounded down to 4. The returned object can be the one held in the cache or a tile, so
	/// callers share it with later lookups.
	/// </summary>
	public DiffSet GetTile(int seekTo)
	{
		DiffSet result;
		int seekFrom = -1;
		result = null;
		int remainder;
		// Scans every entry, so the keys need not be sorted: an exact key returns at once,
		// otherwise the largest key below seekTo becomes the start.
		if (this.cache != null)
		{
			IList<int> sortedList = this.cache.GetKeyList();
			int bestSlot = -1;
			int count = sortedList.Count;
			while (count > 0)
			{
				int key = sortedList[--count];
				if (key <= seekTo)
				{
					if (key == seekTo)
					{
						result = this.cache.ValueRef(count);
						// Moves the hit to the end; eviction removes entry 0, so recently used
						// states stay longest.
						if (count < sortedList.Count - 1)
						{
							this.cache.RemoveAt(count);
							this.cache.Append(key, result);
						}
						return result;
					}
					else
					{
						if (key > seekFrom)
						{
							seekFrom = key;
							bestSlot = count;
						}
					}
				}
			}
			if (bestSlot >= 0)
			{
				result = this.cache.ValueRef(bestSlot);
			}
		}
		// Tile index and offset inside it; for example, seekTo 150 gives tile 2, remainder 22 and
		// tile start 128.
		int tileIndex = System.Math.DivRem(seekTo, 64, out remainder);
		bool flag = this.tiles != null && tileIndex > 0;
		if (flag)
		{
			// A stored checkpoint is used only when it lies past the cache's start; an exact tile
			// boundary returns the tile itself without caching.
			if (tileIndex < this.tileCount)
			{
				if (seekFrom < seekTo - remainder)
				{
					if (remainder == 0)
					{
						return this.tiles[tileIndex];
					}
					else
					{
						seekFrom = seekTo - remainder;
						result = this.tiles[tileIndex];
					}
				}
			}
			else
			{
				// Past the stored tiles, the last stored checkpoint is the best start, but only
				// once more than tile 0 has been counted.
				if (this.tileCount > 1)
				{
					int lastTile = this.tileCount - 1;
					int lastStart = lastTile * 64;
					if (seekFrom < lastStart)
					{
						seekFrom = lastStart;
						result = this.tiles[lastTile];
					}
				}
			}
		}
		// Rounded down to a multiple of 4, and only such positions are cached; 150 gives 148.
		int aligned = seekTo - seekTo % 4;
		if (tileIndex <= 0 || tileIndex < this.tileCount)
		{
			// Copies before applying so that a cached or tile state is never changed in place.
			// ApplyRange takes the target first, then the start; a new DiffSet with start -1 is
			// used when nothing was found.
			if (aligned > 0 && aligned > seekFrom)
			{
				result = (result == null ? new DiffSet() : new DiffSet(result));
				result.ApplyRange(null, null, this.table, aligned, seekFrom);
			}
		}
		else
		{
			// Extends the checkpoints: start is the first position not yet stored, 64 when there
			// are none. Example, seekTo 150 on a fresh object: the state at 64 is built and stored
			// as tile 1, advanced to 128 and stored as tile 2, and tileCount becomes 3. A copy is
			// then advanced to 148 and cached, and the final step advances another copy to 150.
			int start = ((this.tileCount > 0 ? this.tileCount : 1) * 64);
			result = (result == null ? new DiffSet() : new DiffSet(result));
			result.ApplyRange(null, null, this.table, start, seekFrom);
			if (this.tiles == null)
			{
				// The array holds Codes.Length / 64 + 1 entries. Tile 0 is counted but never stored.
				this.tiles = new DiffSet[this.table.Codes.Length / 64 + 1];
				this.tileCount = 1;
			}
			// Each stored tile keeps its own object; a fresh copy is advanced 64 positions for the
			// next one.
			while (this.tileCount < tileIndex)
			{
				this.tiles[this.tileCount] = result;
				this.tileCount = this.tileCount + 1;
				result = new DiffSet(result);
				result.ApplyRange(null, null, this.table, start + 64, start);
				start = start + 64;
			}
			this.tiles[this.tileCount] = result;
			this.tileCount = this.tileCount + 1;
			if (aligned > start)
			{
				result = new DiffSet(result);
				result.ApplyRange(null, null, this.table, aligned, start);
			}
		}
		// Only states newly advanced to aligned are cached; at 16 entries, index 0 is dropped
		// first.
		if (aligned > 0 && aligned > seekFrom)
		{
			if (this.cache == null)
			{
				this.cache = new ParallelKeyValueList<int, DiffSet>(16);
				this.cache.Append(aligned, result);
			}
			else
			{
				if (this.cache.Count < 16)
				{
					this.cache.Append(aligned, result);
				}
				else
				{
					this.cache.RemoveAt(0);
					this.cache.Append(aligned, result);
				}
			}
		}
		// Result is still null only when aligned is 0 and no start was found, for example seekTo
		// 3; the state is then built directly.
		if (result == null)
		{
			result = new DiffSet();
			result.ApplyRange(null, null, this.table, seekTo, seekFrom);
		}
		else
		{
			// The last step from aligned to seekTo is never cached, so a position between
			// multiples of 4 is rebuilt each time from at most 3 positions back.
			if (seekTo > aligned)
			{
				result = new DiffSet(result);
				result.ApplyRange(null, null, this.table, seekTo, aligned);
			}
		}
		return result;
	}

	private LookupTable table;

	private bool loaded;

	/// <summary>
	/// Checkpoint states at multiples of 64, indexed by position / 64 and filled in order;
	/// tileCount counts the entries up to the highest one stored.
	/// </summary>
	private DiffSet[] tiles;

	private int tileCount;

	/// <summary>
	/// Recent states keyed by 4-aligned position, with at most 16 entries.
	/// </summary>
	private ParallelKeyValueList<int, DiffSet> cache;
}

internal sealed partial class PathSequence : CompositeMatcher
{
	public PathSequence(AtomFlag flags, params ExpressionBuilder3[] items) : base(flags, items)
	{
	}

	private PathSequence(AtomFlag flags, FlaggedBase[] flagged, FlagBase[] shadings, ExpressionBuilder3[] items) : base(flags, flagged, shadings, items)
	{
	}

	/// <summary>
	/// Plain pairs a form XObject node with the normal form font. Fallback does the same with flags
	/// 1 and a font created with a secondary lookup node.
	/// </summary>
	public static readonly PathSequence Plain = new PathSequence(0, new ExpressionBuilder3[]
	{
		new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.FormXObject, 0, null, null),
		FontResource.FormNormal
	});

	public static readonly PathSequence Fallback = new PathSequence((AtomFlag)1, new ExpressionBuilder3[]
	{
		new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.FormXObject, (AtomFlag)1, null, null),
		FontResource.Create(ExpressionBuilder3.CreateDefaultStyle(), ManifestStrings.ResolveString(-42206414), (AtomFlag)1, LookupTableNode.Secondary, new DerivedStyleNode(ExpressionBuilder3.CreateDefaultStyle(), PdfObjectKind.FormXObject, (AtomFlag)1, null, null))
	});

	/// <summary>
	/// Kind 7 makes an enclosing CompositeMatcher try this sequence only for atoms whose value is 5
	/// or 6.
	/// </summary>
	public override AtomKind CreateFormat()
	{
		return (AtomKind)7;
	}

	/// <summary>
	/// Both branches try the children in order and accept the first one whose resolved style is a
	/// FontResource. A stream target needs a Mode with bit 2 or 4 set, and a dictionary atom needs
	/// both clear. A stream target is checked first, and any other target or atom matches nothing.
	/// </summary>
	public override ExpressionBuilder3 Apply(DocumentContext context, IndirectObject target, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parentAtom, List<ExpressionBuilder3> path, ref ExpressionBuilder3.StatePair state)
	{
		int mark;
		ColorSpaceBase2 streamStyle;
		ColorSpaceBase2 dictionaryStyle;
		int index;
		if (target is StreamObject)
		{
			mark = path.Count;
			for (index = 0; index < this.Children.Length; index++)
			{
				ExpressionBuilder3 matched = this.Children[index].Apply(context, target, atom, parentAtom, path, ref state);
				if (matched != null)
				{
					// Prefers the most resolved style in state: Secondary, then Primary, then the
					// node's own.
					streamStyle = state.Secondary ?? state.Primary ?? matched.CreateStyle();
					if (streamStyle == null)
					{
						DerivedStyleNode derived = matched as DerivedStyleNode;
						if (derived == null)
						{
							state.Clear();
							path.RemoveRange(mark, path.Count - mark);
							continue;
						}
						state.Primary = streamStyle = context.Resolve(derived.CreateLayout());
						PdfObjectKind previous = PdfObjectKind.None;
						// Unlike in CompositeMatcher, reaching the end of the value-type chain is
						// not a failure: the last style reached is kept in Secondary and judged
						// below.
						while (true)
						{
							PdfObjectKind next = streamStyle.ResolveValueType(context, target, atom, parentAtom, previous);
							if (next == streamStyle.ValueType || next == 0)
							{
								break;
							}
							previous = streamStyle.ValueType;
							streamStyle = context.Resolve(next);
						}
						state.Secondary = streamStyle;
					}
					FontResource font = streamStyle as FontResource;
					// Mode & 6 tests bits 2 and 4; this stream branch requires at least one of
					// them.
					if (font != null && (font.Mode & (DefinitionKind)6) != 0)
					{
						path.Add(this);
						return matched;
					}
					state.Clear();
					path.RemoveRange(mark, path.Count - mark);
				}
			}
		}
		else
		{
			if (atom is DictAtom)
			{
				mark = path.Count;
				for (index = 0; index < this.Children.Length; index++)
				{
					ExpressionBuilder3 matchedDictionary = this.Children[index].Apply(context, target, atom, parentAtom, path, ref state);
					if (matchedDictionary != null)
					{
						dictionaryStyle = state.Secondary ?? state.Primary ?? matchedDictionary.CreateStyle();
						if (dictionaryStyle == null)
						{
							DerivedStyleNode derivedDictionary = matchedDictionary as DerivedStyleNode;
							if (derivedDictionary == null)
							{
								state.Clear();
								path.RemoveRange(mark, path.Count - mark);
								continue;
							}
							state.Primary = dictionaryStyle = context.Resolve(derivedDictionary.CreateLayout());
							PdfObjectKind previousKind = PdfObjectKind.None;
							while (true)
							{
								PdfObjectKind nextKind = dictionaryStyle.ResolveValueType(context, target, atom, parentAtom, previousKind);
								if (nextKind == dictionaryStyle.ValueType || nextKind == 0)
								{
									break;
								}
								previousKind = dictionaryStyle.ValueType;
								dictionaryStyle = context.Resolve(nextKind);
							}
							state.Secondary = dictionaryStyle;
						}
						FontResource dictionaryFont = dictionaryStyle as FontResource;
						// The dictionary branch requires both bits clear, the opposite of the
						// stream branch.
						if (dictionaryFont != null && (dictionaryFont.Mode & (DefinitionKind)6) == 0)
						{
							path.Add(this);
							return matchedDictionary;
						}
						state.Clear();
						path.RemoveRange(mark, path.Count - mark);
					}
				}
			}
		}
		return null;
	}
}

internal sealed class EllipseElement : StyledElementBase
{
	public EllipseElement(ElementNode2 node) : base(node, new StyledElementBase.StyleData())
	{
		this.TagName = ManifestStrings.ResolveString(-42217792);
		this.Load();
	}

	public sealed override void Write(ContentWriter writer, ContextHolder holder, ScopeStack scope)
	{
		double centerXPoints;
		double centerYPoints;
		double radiusXPoints;
		double radiusYPoints;
		// Without a scope there is no state to advance and none to restore at the end.
		ElementNode2.PendingState pending = (scope == null ? null : this.AdvanceState(scope));
		writer.Concatenate();
		// Horizontal lengths are converted against the store width and vertical ones against its
		// height.
		centerXPoints = this.centerX.ToPoints(holder.Store.Width);
		centerYPoints = this.centerY.ToPoints(holder.Store.Height);
		radiusXPoints = this.radiusX.ToPoints(holder.Store.Width);
		radiusYPoints = this.radiusY.ToPoints(holder.Store.Height);
		// Bounds span the full ellipse from its lower-left corner. Example: center (100, 50) with
		// radii 20 and 10 gives left 80, bottom 40, width 40 and height 20.
		this.Bounds = new XRect2();
		this.Bounds.Left = centerXPoints - radiusXPoints;
		this.Bounds.Bottom = centerYPoints - radiusYPoints;
		this.Bounds.Width = 2 * radiusXPoints;
		this.Bounds.Height = 2 * radiusYPoints;
		StyledElementBase.StyleApplyFlags flags = this.Render(writer);
		// The path is emitted only when Render returned flags; RenderPaint is called either way
		// with those flags.
		if (flags != 0)
		{
			// Four cubic Bézier arcs run from the point at cx + rx through cy + ry, cx - rx and cy
			// - ry back to the start. 0.552 is the control-point factor that approximates a
			// quarter ellipse. Example with center (100, 50) and radii 20 and 10: the first arc
			// runs from (120, 50) to (100, 60) with controls (120, 55.52) and (111.04, 60).
			writer.MoveTo(centerXPoints + radiusXPoints, centerYPoints);
			writer.CurveTo(centerXPoints + radiusXPoints, centerYPoints + radiusYPoints * 0.552, centerXPoints + radiusXPoints * 0.552, centerYPoints + radiusYPoints, centerXPoints, centerYPoints + radiusYPoints);
			writer.CurveTo(centerXPoints - radiusXPoints * 0.552, centerYPoints + radiusYPoints, centerXPoints - radiusXPoints, centerYPoints + radiusYPoints * 0.552, centerXPoints - radiusXPoints, centerYPoints);
			writer.CurveTo(centerXPoints - radiusXPoints, centerYPoints - radiusYPoints * 0.552, centerXPoints - radiusXPoints * 0.552, centerYPoints - radiusYPoints, centerXPoints, centerYPoints - radiusYPoints);
			writer.CurveTo(centerXPoints + radiusXPoints * 0.552, centerYPoints - radiusYPoints, centerXPoints + radiusXPoints, centerYPoints - radiusYPoints * 0.552, centerXPoints + radiusXPoints, centerYPoints);
		}
		this.RenderPaint(writer, flags);
		if (pending != null)
		{
			this.SetPending(pending);
		}
	}

	/// <summary>
	/// Each length stays 0 until Load finds its attribute.
	/// </summary>
	private CssLength centerX = new CssLength(0);

	private CssLength centerY = new CssLength(0);

	private CssLength radiusX = new CssLength(0);

	private CssLength radiusY = new CssLength(0);

	public override void Load()
	{
		base.Load();
		if (this.Reader.HasAttributes)
		{
			ExportSettings2 settings = this.GetContext().GetSettings();
			string value = string.Empty;
			// Walks all attributes; names other than the four known ones are ignored, and a
			// repeated name keeps its last value.
			while (this.Reader.MoveToNextAttribute())
			{
				value = this.Reader.Value;
				string localName = this.Reader.Name;
				if (localName == ManifestStrings.ResolveString(-42245991))
				{
					this.centerX = CssLength.Parse(value, settings);
				}
				else if (localName == ManifestStrings.ResolveString(-42245994))
				{
					this.centerY = CssLength.Parse(value, settings);
				}
				else if (localName == ManifestStrings.ResolveString(-42217774))
				{
					this.radiusX = CssLength.Parse(value, settings);
				}
				else if (localName == ManifestStrings.ResolveString(-42217685))
				{
					this.radiusY = CssLength.Parse(value, settings);
				}
			}
			// Puts the reader back on the element after the attribute walk.
			this.Reader.MoveToElement();
		}
	}
}

internal sealed class NullGlyphCache : ResolverBase
{
	public NullGlyphCache(ResolverBase.AtomResolveDelegate resolver, int index) : base(resolver)
	{
		this.index = index;
	}

	public override int Index()
	{
		return this.index;
	}

	public override string Name()
	{
		return null;
	}

	public override DictAtom Parent()
	{
		return null;
	}

	/// <summary>
	/// Never finds an atom: any kind and name returns null, with a resource name built from the
	/// stored index.
	/// </summary>
	protected override WebAlvetor.IG.Atoms.Atom LookupResource(PdfResourceKind kind, string name, out ResourceResolver.ResourceName resourceName)
	{
		resourceName = new ResourceResolver.ResourceName(this.index);
		return null;
	}

	private int index;
}

internal sealed partial class ButtonControl : GroupElement15
{
	public ButtonControl()
	{
	}

	public ButtonControl(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(atom, indirectObject))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ButtonControl(IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(indirectObject))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ButtonControl(WebAlvetor.IG.Elements.Element element, CreateMode mode = 0) : this()
	{
		if (mode == (CreateMode)1)
		{
			this.SetOwnsAtom(true);
		}
		if (mode == (CreateMode)2)
		{
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(element.GetDocument());
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42045496),
			ManifestStrings.ResolveString(-42070790)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0)
		{
			return kind;
		}
		// Beyond the base kinds, two keys get 1, three get 8193 and one gets 4; any other key
		// keeps the base result, 0.
		if (key == ManifestStrings.ResolveString(-42045496) || key == ManifestStrings.ResolveString(-42070790))
		{
			kind = (ElementFlags)1;
		}
		else if (key == ManifestStrings.ResolveString(-42018103)
			|| key == ManifestStrings.ResolveString(-42021684)
			|| key == ManifestStrings.ResolveString(-42021576))
		{
			kind = (ElementFlags)8193;
		}
		else if (key == ManifestStrings.ResolveString(-42021446))
		{
			kind = (ElementFlags)4;
		}
		return kind;
	}

	private static class ButtonStyles
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory Normal;
	}

	/// <summary>
	/// Same try/finally order as FormControlElement.Accept: EndElement still runs when BeginElement
	/// declines, and errors go to ReportError.
	/// </summary>
	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string kind = this.GetKind();
			if (kind == null)
			{
				visitor.BeginBlock();
			}
			// A different kind value is excluded from ProcessOperator than in the form control.
			if (kind != ManifestStrings.ResolveString(-42070334) && kind != null)
			{
				visitor.ProcessOperator(kind);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
			SimpleElement3 contentElement = this.GetContent();
			if (contentElement != null)
			{
				contentElement.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42018103));
			WebAlvetor.IG.Elements.Element label = this.GetLabelElement();
			if (label != null)
			{
				label.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42021684));
			WebAlvetor.IG.Elements.Element icon = this.GetIconElement();
			// The icon and the extra element are not walked; only their references are passed to
			// ProcessResource on the visitor stored above.
			if (icon != null && this.GetVisitor() != null)
			{
				this.GetVisitor().ProcessResource(icon.GetReference());
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42021576));
			WebAlvetor.IG.Elements.Element extra = this.GetExtraElement();
			if (extra != null && this.GetVisitor() != null)
			{
				this.GetVisitor().ProcessResource(extra.GetReference());
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42021446));
			this.GetChecked();
		}
		catch (System.Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public bool? GetChecked()
	{
		return this.GetBoolValue(ManifestStrings.ResolveString(-42021446));
	}

	public void SetChecked(bool? value)
	{
		this.SetBoolValue(ManifestStrings.ResolveString(-42021446), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		this.content = null;
		this.labelElement = null;
		this.iconElement = null;
		this.extraElement = null;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement3 content;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element labelElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element iconElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element extraElement;
}

internal sealed class StyleKey : ObjectCloner
{
	public StyleKey() : base()
	{
	}

	/// <summary>
	/// Two keys are equal when font, fill and stroke each compare equal; a null or a non-StyleKey
	/// object is never equal.
	/// </summary>
	public override bool Equals(object obj)
	{
		StyleKey other = obj as StyleKey;
		if (other == null)
		{
			return false;
		}
		else
		{
			if (!this.Font.Equals(other.Font))
			{
				return false;
			}
			if (!this.Fill.Equals(other.Fill))
			{
				return false;
			}
			if (!this.Stroke.Equals(other.Stroke))
			{
				return false;
			}
			return true;
		}
	}

	public override int GetHashCode()
	{
		// Combines the same three members as Equals, in the same order, so equal keys hash alike
		// as long as the members' own Equals and GetHashCode agree.
		int code = 0;
		HashCodeHelper.CombineHash(ref code, this.Font.GetHashCode());
		HashCodeHelper.CombineHash(ref code, this.Fill.GetHashCode());
		HashCodeHelper.CombineHash(ref code, this.Stroke.GetHashCode());
		return code;
	}

	/// <summary>
	/// Assigns the three members into target, overwriting its old values.
	/// </summary>
	public void CopyTo(StyleKey target)
	{
		target.Font = this.Font;
		target.Fill = this.Fill;
		target.Stroke = this.Stroke;
	}

	/// <summary>
	/// Public and mutable; changing a member while the key sits in a hash-based collection changes
	/// its hash code.
	/// </summary>
	public Shading Font;

	public ColorValue Fill;

	public ColorValue Stroke;
}
