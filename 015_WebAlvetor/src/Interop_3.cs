/*
 * Groups unrelated internal types of a document model and its script evaluator. Two element
 * classes store their properties by key through base accessors and write each property to an
 * ElementWriter in a fixed key order. In both, the writer's closing call runs even when writing
 * stops early or throws. ElementLayoutSorter builds one SortEntry per child of a section, gives
 * each a column from the selection range and a row from the slot it overlaps most, sorts the
 * entries, and rebuilds the section's atom list in that order. The operator classes evaluate
 * against an EvalContext, StreamComWrapper exposes a System.IO.Stream as a COM IStream, and the
 * remaining classes hold options, pair bytes with an order, wrap collections and invoke a bound
 * method.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable 282
#pragma warning disable 168

internal sealed partial class BoundedArrayElement : FontElement
{
	/// <summary>
	/// In Serialize, algk is called on this helper with algj() before the size items are read and
	/// with null in a finally block, so it is reset even if reading an item throws.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> SizeValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> ThresholdValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected PageElement2 IconElement;

	/// <summary>
	/// Calls algc(true) so that every construction path starts from this state, since the other
	/// constructors chain here first.
	/// </summary>
	public BoundedArrayElement() : base()
	{
		algc(true);
	}

	/// <summary>
	/// Throws ArgumentException when the atom fails the check against this context, so any instance
	/// built this way has passed it.
	/// </summary>
	public BoundedArrayElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context):this()
	{
		if (!__nd9102399f31803ef01d79549(atom,context))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	public BoundedArrayElement(ParseContext context):this()
	{
		if (!__nd9102399f31803ef01d79549(context))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}
	/// <summary>
	/// InitMode.On and Off override the algc(true) already applied by this(), while Default keeps
	/// it. The source's algm() result is applied after that choice.
	/// </summary>
	public BoundedArrayElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
	{
		if (mode == InitMode.On)
			algc(true);
		if (mode == InitMode.Off)
			algc(false);
		__ne206b58d82add01ce440cdd3(source.algm());
	}
	/// <summary>
	/// Appends two keys to the base list, and GetPropertyCode accepts more keys than these two.
	/// </summary>
	internal override void CollectPropertyNames(System.Collections.Generic.List<string> names)
	{
		base.CollectPropertyNames (names);
		names.AddRange (new string[]{StringTable.adwg(1990499613),StringTable.adwg(1990480639)});
	}
	/// <summary>
	/// A non-zero base result is returned unchanged. Otherwise any of the eight listed keys yields
	/// ElementFlags.Simple and any other name yields 0.
	/// </summary>
	public override ElementFlags GetPropertyCode(string name)
	{
		ElementFlags flags = base.GetPropertyCode (name);
		if (flags != 0)
			return flags;
		if (name == StringTable.adwg(1990499613)
			|| name == StringTable.adwg(1990477857)
			|| name == StringTable.adwg(1990476841)
			|| name == StringTable.adwg(1990479866)
			|| name == StringTable.adwg(1990524162)
			|| name == StringTable.adwg(1990497674)
			|| name == StringTable.adwg(1990476832)
			|| name == StringTable.adwg(1990480639))
			flags = ElementFlags.Simple;
		return flags;
	}
	/// <summary>
	/// Each property is written after a writer call with its key, in a fixed order. If the first
	/// writer call with this element returns false, nothing is written, yet the finally block still
	/// runs algk(null) and the writer's closing call. An exception is handed to the writer together
	/// with this element and is not rethrown, so callers never see it.
	/// </summary>
	public override void Serialize(ElementWriter writer)
	{
		try {
			if (!writer.__n44b977c5a62e178b77d1971d(this))
				return;
			base.Serialize (writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			// A null kind is reported through the writer's null call. A non-null kind is passed by
			// value unless it equals the one string-table value compared here.
			string kind = spt();
			if (kind==null)
				writer.__n939bf9a9f8b22deef6899a7c();
			if (kind!=StringTable.adwg(1990483913) && kind!=null)
				writer.__nb37deacc37298ade0c624e89(kind);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477857));
			IList<double> sizes = aksb();
			int index = 0;
			if (sizes != null) {
				int sizeCount = sizes.Count;
				try {
					SizeValues.algk(algj());
					for (index=0;index<sizeCount;index++) {
						double size = sizes[index];
					}
				} finally {
					SizeValues.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497674));
			IList<double> thresholds = aksd();
			if (thresholds != null) {
				int thresholdCount = thresholds.Count;
				// The threshold list is expected to hold three entries. Any other count is
				// reported with the expected 3 and the actual count, and writing continues, so a
				// two-item list reports (3, 2) and both items are still checked.
				if (thresholdCount != 3)
					writer.__n5db584360d07c81a5d3b3759(3,thresholdCount);
				try {
					ThresholdValues.algk(algj());
					for (index=0;index<thresholdCount;index++) {
						double threshold = thresholds[index];
						// Values outside the closed range 0 to 1 are passed to the writer as text,
						// and 0 and 1 themselves pass. For example, -0.5 and 1.2 are reported,
						// while 0.7 is not.
						if (threshold < 0)
							writer.__nb37deacc37298ade0c624e89(threshold.ToString());
						if (threshold > 1)
							writer.__nb37deacc37298ade0c624e89(threshold.ToString());
					}
				} finally {
					ThresholdValues.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476832));
			PageElement2 icon = aksf();
			if (icon != null) {
				// When the icon has no algn() result and this element has an algj() result, algj()
				// is notified before the icon writes itself.
				if (icon.algn()==null && algj()!=null)
					algj().__ne3881a5bc3975940b2d1c5f9();
				icon.WriteElement(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476841));
			GetLabel4();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479866));
			GetEnabled();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480639));
			GetDescription();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524162));
			int? priority = GetPriority();
			// Priority is checked against the range 0 to 2. A null priority passes both checks
			// because lifted comparisons with null are false, while a priority of 3 is reported as
			// "3" by the second check.
			if (priority < 0)
				writer.__nb37deacc37298ade0c624e89(priority.ToString());
			if (priority > 2)
				writer.__nb37deacc37298ade0c624e89(priority.ToString());
			return;
		} catch (System.Exception ex) {
			writer.__n5af374e949600c2c55db5594(this,ex);
			return;
		} finally {
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}
	/// <summary>
	/// Label, enabled, description and priority are stored by key through base accessors: strings
	/// through alhh/alhi, bool? through alhj/alhk and int? through alhd/alhe.
	/// </summary>
	public string GetLabel4()
	{
		return alhh(StringTable.adwg(1990476841));
	}
	public void SetLabel4(string value)
	{
		alhi(StringTable.adwg(1990476841),value);
	}
	public bool? GetEnabled()
	{
		return alhj(StringTable.adwg(1990479866));
	}
	public void SetEnabled(bool? value)
	{
		alhk(StringTable.adwg(1990479866),value);
	}
	public string GetDescription()
	{
		return alhh(StringTable.adwg(1990480639));
	}
	public void SetDescription(string value)
	{
		alhi(StringTable.adwg(1990480639),value);
	}
	public int? GetPriority()
	{
		return alhd(StringTable.adwg(1990524162));
	}
	public void SetPriority(int? value)
	{
		alhe(StringTable.adwg(1990524162),value);
	}
	/// <summary>
	/// Drops the three sub-element fields after the base reset has run.
	/// </summary>
	public override void Reset()
	{
		base.Reset ();
		SizeValues=null;
		ThresholdValues=null;
		IconElement=null;
	}
}

/// <summary>
/// Mutable holder of connection settings with no validation. Each getter returns the field as last
/// set, and unset fields keep their type defaults: null, false, or the zero enum value.
/// </summary>
internal sealed class ConnectionOptions
{
	private cxb provider;
	private string server;
	private string database;
	private string userName;
	/// <summary>
	/// Held as the SecureString reference that was given; Clone and CopyFrom pass this same
	/// reference along.
	/// </summary>
	private System.Security.SecureString password;
	private bool integratedSecurity;
	private string applicationName;
	private TaskGardenMode logger;
	private string prefix;
	private WebAlvetor.TaskGarden.TerminationDeleteMethod deleteMethod;
	private bool pooling;
	private bool trusted;
	private bool compressed;
	private bool verbose;

	public ConnectionOptions()
	{
	}

	public cxb GetProvider()
	{
		return provider;
	}
	public void SetProvider(cxb value)
	{
		provider = value;
	}
	public string GetServer()
	{
		return server;
	}
	public void SetServer(string value)
	{
		server = value;
	}
	public string GetDatabase()
	{
		return database;
	}
	public void SetDatabase(string value)
	{
		database = value;
	}
	public string GetUserName()
	{
		return userName;
	}
	public void SetUserName(string value)
	{
		userName = value;
	}
	public System.Security.SecureString GetPassword()
	{
		return password;
	}
	public void SetPassword(System.Security.SecureString value)
	{
		password = value;
	}
	public bool GetIntegratedSecurity()
	{
		return integratedSecurity;
	}
	public void SetIntegratedSecurity(bool value)
	{
		integratedSecurity = value;
	}
	public string GetApplicationName()
	{
		return applicationName;
	}
	public void SetApplicationName(string value)
	{
		applicationName = value;
	}
	internal TaskGardenMode GetLogger()
	{
		return logger;
	}
	internal void SetLogger(TaskGardenMode value)
	{
		logger = value;
	}
	internal string GetPrefix()
	{
		return prefix;
	}
	internal void SetPrefix(string value)
	{
		prefix = value;
	}
	internal WebAlvetor.TaskGarden.TerminationDeleteMethod GetDeleteMethod()
	{
		return deleteMethod;
	}
	internal void SetDeleteMethod(WebAlvetor.TaskGarden.TerminationDeleteMethod value)
	{
		deleteMethod = value;
	}
	public bool GetPooling()
	{
		return pooling;
	}
	public void SetPooling(bool value)
	{
		pooling = value;
	}
	internal bool GetTrusted()
	{
		return trusted;
	}
	internal void SetTrusted(bool value)
	{
		trusted = value;
	}
	internal bool GetCompressed()
	{
		return compressed;
	}
	internal void SetCompressed(bool value)
	{
		compressed = value;
	}
	internal bool GetVerbose()
	{
		return verbose;
	}
	internal void SetVerbose(bool value)
	{
		verbose = value;
	}

	/// <summary>
	/// Makes a shallow copy via MemberwiseClone, so reference fields such as provider and password
	/// are shared with the original rather than duplicated.
	/// </summary>
	internal ConnectionOptions Clone()
	{
		return (ConnectionOptions)MemberwiseClone();
	}
	/// <summary>
	/// Overwrites all fourteen fields from other with the same shallow semantics as Clone. A null
	/// other throws NullReferenceException at the first read.
	/// </summary>
	internal void CopyFrom(ConnectionOptions other)
	{
		provider = other.provider;
		server = other.server;
		database = other.database;
		userName = other.userName;
		password = other.password;
		integratedSecurity = other.integratedSecurity;
		applicationName = other.applicationName;
		logger = other.logger;
		prefix = other.prefix;
		deleteMethod = other.deleteMethod;
		pooling = other.pooling;
		trusted = other.trusted;
		compressed = other.compressed;
		verbose = other.verbose;
	}
}

/// <summary>
/// Page item with a fixed position, a target annotation, a title and bounds. Both MinimumValue and
/// MaximumValue return 0.
/// </summary>
internal sealed class IndexedItem : PageItem
{
	private int position;
	public Annotation3 Target;
	public string Title;
	public Rectangle2 Bounds;
	private IndexedItem()
	{
	}

	public IndexedItem(Document3 document, int position, Annotation3 target, string title, Rectangle2 bounds)
	{
		this.position=position;
		Target=target;
		Title=title;
		Bounds=bounds;
	}

	public override int Position()
	{
		return position;
	}

	public override int MinimumValue()
	{
		return 0;
	}

	public override int MaximumValue()
	{
		return 0;
	}
}

/// <summary>
/// GetComparer returns the shared comparer when T is IntPair or RangePair2. For any other T the as
/// cast fails and the result is null.
/// </summary>
internal static class ReferenceEqualityHolder<T>
{
	public static IEqualityComparer<T> GetComparer()
	{
		return (object)ReferenceEqualityComparer.Instance as IEqualityComparer<T>;
	}

	/// <summary>
	/// Equality goes to each pair type's == operator and hashing to its GetHashCode, so the results
	/// follow whatever those define.
	/// </summary>
	private sealed class ReferenceEqualityComparer : IEqualityComparer<IntPair>, IEqualityComparer<RangePair2>
	{
		public static readonly ReferenceEqualityComparer Instance=new ReferenceEqualityComparer();
		public ReferenceEqualityComparer()
		{
		}

		#region IEqualityComparer<IntPair> Members

		public bool Equals(IntPair x, IntPair y)
		{
			return x==y;
		}

		public int GetHashCode(IntPair value)
		{
			return value.GetHashCode();
		}

		#endregion

		#region IEqualityComparer<RangePair2> Members

		public bool Equals(RangePair2 x, RangePair2 y)
		{
			return x==y;
		}

		public int GetHashCode(RangePair2 value)
		{
			return value.GetHashCode();
		}

		#endregion
	}
}

internal sealed class GetUrlOperation : OperatorBase
{
	public bxe Inner;
	public GetUrlOperation()
	{
	}

	/// <summary>
	/// Wraps Inner's text between two string-table pieces. Inner must be set first, or the call
	/// throws NullReferenceException.
	/// </summary>
	public override string ToString()
	{
		return StringTable.adwg(1990506742) + Inner.ToString () + StringTable.adwg(1990520727);
	}

	public override OperatorKind GetOperationKind()
	{
		return OperatorKind.GetUrl2;
	}
	/// <summary>
	/// Evaluation is handed to the context's upq with true and this node.
	/// </summary>
	public override ScriptValue Accept(EvalContext context)
	{
		return context.upq(true,this);
	}
}

internal sealed class DefineLocalOperation : OperatorBase
{
	public DefineLocalOperation()
	{
	}

	public override string ToString()
	{
		return StringTable.adwg(1990512795);
	}

	public override OperatorKind GetOperationKind()
	{
		return OperatorKind.DefineLocal2;
	}
	public override ScriptValue Accept(EvalContext context)
	{
		string name;
		// usg yields either a result, which is returned as is, or a name through the out
		// parameter. Only when it returns null is ure called with that name and null.
		return context.usg(out name) ?? context.ure(name,null);
	}
}

/// <summary>
/// Reorders the children of a section by layout position: column first, then slot row, then
/// coordinates with a tolerance of 3.
/// </summary>
internal sealed class ElementLayoutSorter
{
	private List<ElementLayoutSorter.SortEntry> entries;
	private ElementLayoutSorter() {}
	/// <summary>
	/// Each entry records its element's original position so that Apply can pick elements from a
	/// snapshot after sorting. Elements that are not SectionElement get an entry whose element is
	/// null.
	/// </summary>
	private ElementLayoutSorter(SelectionRange range, WebAlvetor.IG.Elements.ArrayElement<Element> elements, List<Rectangle2> slots)
	{
		entries=new List<ElementLayoutSorter.SortEntry>();
		int index=0;
		foreach (Element element in elements) {
			entries.Add(new ElementLayoutSorter.SortEntry(range,index++,element as SectionElement,slots));
		}
	}

	/// <summary>
	/// Both entry points build entries from the section's fdm() list, sort them, and write the new
	/// order back into that same list.
	/// </summary>
	public static void SortElements(SelectionRange range, SectionElement section, List<Rectangle2> slots)
	{
		ElementLayoutSorter sorter = new ElementLayoutSorter(range,section.fdm(),slots);
		sorter.SortByColumn();
		sorter.Apply(section.fdm());
	}
	public static void SortElementsByRow(SelectionRange range, SectionElement section, List<Rectangle2> slots)
	{
		ElementLayoutSorter sorter = new ElementLayoutSorter(range,section.fdm(),slots);
		sorter.SortByRow();
		sorter.Apply(section.fdm());
	}
	/// <summary>
	/// Returns count+2 rectangles. Index 0 spans amzk-margin to amzk, then come count middle slots,
	/// and the last spans amzm to amzm+margin, all across amzl to amzn. These list indices become
	/// SortEntry rows. A count of 0 gives only the two outer bands.
	/// </summary>
	public static List<Rectangle2> SplitIntoSlots(Rectangle2 bounds, double margin, double gap, int count)
	{
		Rectangle2 top = Rectangle2.vlw(bounds.amzl, bounds.amzk-margin, bounds.amzn, bounds.amzk);
		Rectangle2 bottom = Rectangle2.vlw(bounds.amzl, bounds.amzm, bounds.amzn, bounds.amzm+margin);
		Rectangle2 middle = Rectangle2.vlw(bounds.amzl, bounds.amzm+margin, bounds.amzn, bounds.amzk-margin);
		List<Rectangle2> slots = new List<Rectangle2>();
		slots.Add(top);
		// Example: middle.amzo 100, gap 5, count 3 gives width (100-10)/3 = 30, with slots shifted
		// by 5, 35 and 65. The first slot is then extended to middle.amzl and the last to
		// middle.amzn.
		double width=(middle.amzo-2*gap)/count;
		int index=0;
		for (index=0;index<count;index++) {
			Rectangle2 slot = new Rectangle2(middle.amzj);
			slot.amzo=width;
			slot.__nadf60595193f3986c0c4b60d(index*slot.amzo+gap,0);
			if (index==0)
				slot.amzl=middle.amzl;
			else if (index==count-1)
				slot.amzn=middle.amzn;
			slots.Add(slot);
		}
		slots.Add(bottom);
		return slots;
	}

	/// <summary>
	/// Snapshots the elements into an array before clearing the atom list, because the entries
	/// point at original positions. Each entry's element is then re-added through its algp() atom
	/// in sorted order.
	/// </summary>
	private void Apply(WebAlvetor.IG.Elements.ArrayElement<Element> elements)
	{
		Element[] original = new Element[elements.Count];
		elements.CopyTo(original,0);
		AtomList atoms = elements.algs();
		atoms.Clear();
		foreach (ElementLayoutSorter.SortEntry entry in entries) {
			Element element = original[entry.GetIndex()];
			atoms.jym(element.algp());
		}
	}

	private void SortByColumn()
	{
		entries.Sort(delegate(ElementLayoutSorter.SortEntry x,
			ElementLayoutSorter.SortEntry y) {
			return CompareByColumn(x,y);
		});
	}

	private void SortByRow()
	{
		entries.Sort(delegate(ElementLayoutSorter.SortEntry x,
			ElementLayoutSorter.SortEntry y) {
			return CompareByRow(x,y);
		});
	}
	/// <summary>
	/// Orders by column, then row, then by amzk descending when the values differ by more than 3,
	/// and otherwise by amzl ascending. For example, amzk 100 against 98 falls within the tolerance
	/// so amzl decides, while 100 against 90 puts the 100 entry first.
	/// </summary>
	private static int CompareByColumn(ElementLayoutSorter.SortEntry x, ElementLayoutSorter.SortEntry y)
	{
		if (x.GetColumn()!=y.GetColumn())
			return x.GetColumn().CompareTo(y.GetColumn());
		if (x.GetRow()!=y.GetRow())
			return x.GetRow().CompareTo(y.GetRow());
		if (Math.Abs(x.GetBounds().amzk-y.GetBounds().amzk)>3)
			return y.GetBounds().amzk.CompareTo(x.GetBounds().amzk);
		return x.GetBounds().amzl.CompareTo(y.GetBounds().amzl);
	}
	/// <summary>
	/// Uses the same column and row keys, but amzl differences over 3 sort descending and amzk
	/// breaks ties ascending.
	/// </summary>
	private static int CompareByRow(ElementLayoutSorter.SortEntry x, ElementLayoutSorter.SortEntry y)
	{
		if (x.GetColumn()!=y.GetColumn())
			return x.GetColumn().CompareTo(y.GetColumn());
		if (x.GetRow()!=y.GetRow())
			return x.GetRow().CompareTo(y.GetRow());
		if (Math.Abs(x.GetBounds().amzl-y.GetBounds().amzl)>3)
			return y.GetBounds().amzl.CompareTo(x.GetBounds().amzl);
		return x.GetBounds().amzk.CompareTo(y.GetBounds().amzk);
	}
	internal sealed class SortEntry
	{
		private int index;
		private SectionElement element;
		private int column;
		private int row;
		private Rectangle2 bounds;
		/// <summary>
		/// Bounds come from FindFirstValue and are replaced by the rectangle of the first
		/// MarkupAnnotation child that has one. If none is found, or the element is null, the
		/// bounds become a new Rectangle2.
		/// </summary>
		public SortEntry(SelectionRange range, int index, SectionElement element, List<Rectangle2> slots)
		{
			SetIndex(index);
			SetRow(0);
			SetElement(element);
			if (element!=null) {
				SetColumn(range.agxx(ElementExtensions.GetOwnerInfo(element)));
				SetBounds(ElementExtensions.FindFirstValue(element));
				foreach (Element child in element.fdo()) {
					if (child is MarkupAnnotation)
						{
						RectangleElement rectangle = ((MarkupAnnotation)child).ajtz();
						if (rectangle!=null)
							{SetBounds(Rectangle2.vmb(rectangle.GetValues()));
							break;
							}
						}
				}
			}
			if (GetBounds()==null)
				SetBounds(new Rectangle2());
			// Row becomes the index of the slot with the largest positive area (amzp times amzo)
			// in the overlap result. A later slot wins only with a strictly larger area, and an
			// area equal to the whole bounds ends the search. Row stays 0 when slots is null or no
			// area is positive. For example, areas 0, 20, 50, 50 give row 2.
			int slotIndex=0;
			if (slots!=null) {
				double bestArea = 0;
				double fullArea = GetBounds().amzp*GetBounds().amzo;
				for (slotIndex=0;slotIndex<slots.Count;slotIndex++) {
					Rectangle2 overlap= GetBounds().vmc();
					overlap.__n098f875867753f17b24957fc(slots[slotIndex]);
					double area= overlap.amzp*overlap.amzo;
					if (area>0 && area>bestArea) {
						SetRow(slotIndex);
						if (area==fullArea)
							break;
						bestArea=area;
					}
				}
			}
		}
		public int GetIndex()
		{
			return index;
		}
		public void SetIndex(int value)
		{
			index=value;
		}
		public SectionElement GetElement()
		{
			return element;
		}
		public void SetElement(SectionElement value)
		{
			element=value;
		}
		public int GetColumn()
		{
			return column;
		}
		public void SetColumn(int value)
		{
			column=value;
		}
		public int GetRow()
		{
			return row;
		}
		public void SetRow(int value)
		{
			row=value;
		}
		public Rectangle2 GetBounds()
		{
			return bounds;
		}
		public void SetBounds(Rectangle2 value)
		{
			bounds=value;
		}
	}
}

internal sealed partial class ByteSourceNode : ShapeDefinition
{
	public ByteSourceNode.dmr Reader;
	public ByteSourceNode()
	{
	}

	/// <summary>
	/// Reads a color value at offset through BinaryRecordReader.ReadRgb and uses no state of the
	/// node.
	/// </summary>
	public static ColorValue2 OpenBuffer(byte[] data, int offset)
	{
		return BinaryRecordReader.ReadRgb(data,offset);
	}

	public override AtomKind GetOperationKind()
	{
		return AtomKind.ByteSource;
	}
}

internal sealed class StringExtractOperation : OperatorBase
{
	public StringExtractOperation()
	{
	}

	public override string ToString()
	{
		return StringTable.adwg(1990502910);
	}

	public override OperatorKind GetOperationKind()
	{
		return OperatorKind.StringExtract;
	}
	public override ScriptValue Accept(EvalContext context)
	{
		return ExtractString(context);
	}

	/// <summary>
	/// Three arguments are read from the context, and an error from that step or from converting
	/// the source to text goes to ury. Start and length must both be constants whose __ncdc value
	/// equals their __nd28 value under upw(), otherwise urt() is returned.
	/// </summary>
	public static ScriptValue ExtractString(EvalContext context)
	{
		ScriptValue source;
		ScriptValue startValue;
		ScriptValue lengthValue;
		ScriptValue error = context.usn(out source,out startValue,out lengthValue);
		if (error!=null)
			return context.ury(error);
		string text;
		error=source.__n3a3c548661d9cb4e323a01d9(context,out text);
		if (error!=null)
			return context.ury(error);
		ScriptValue.ConstantBase startConstant= startValue as ScriptValue.ConstantBase;
		ScriptValue.ConstantBase lengthConstant= lengthValue as ScriptValue.ConstantBase;
		if (startConstant==null || lengthConstant==null)
			return context.urt();
		int start=startConstant.__ncdc79a0b45a186665850aa26();
		int length=lengthConstant.__ncdc79a0b45a186665850aa26();
		if (start!=startConstant.__nd28d25205af5359f9297cdd5(context.upw())  || length!=lengthConstant.__nd28d25205af5359f9297cdd5(context.upw()))
			return context.urt();
		// Start is 1-based. With "abcdef", start 2 and length 3 give "bcd", while start 5 and
		// length 10 run past the end and give "ef". Start 0, start 7 or length 0 give urt().
		if (start<=0 || length<=0 || start>text.Length)
			return context.urt();
		if (start+length>text.Length)
			return context.urs(text.Substring(start-1));
		return context.urs(text.Substring(start-1,length));
	}
}

internal sealed partial class StreamComWrapper : System.Runtime.InteropServices.ComTypes.IStream, IDisposable
{
	private System.IO.Stream stream;
	private bool leaveOpen;
	public StreamComWrapper(System.IO.Stream stream){
		this.stream=stream;
	}
	public StreamComWrapper(System.IO.Stream stream, bool leaveOpen){
		this.stream=stream;
		this.leaveOpen=leaveOpen;
	}
	/// <summary>
	/// Without leaveOpen the wrapper owns the stream, and Dispose disposes it.
	/// </summary>
	public void Dispose(){
		if (!leaveOpen)
			stream.Dispose();
	}

	/// <summary>
	/// Clone, LockRegion and UnlockRegion are not supported. Each throws NotSupportedComException,
	/// whose HResult is what COM callers receive.
	/// </summary>
	public void Clone(out System.Runtime.InteropServices.ComTypes.IStream clone){
		clone=null;
		throw new StreamComWrapper.NotSupportedComException(StringTable.adwg(1990416659));
	}

	public void SetSize(long newSize){
		stream.SetLength(newSize);
	}
	/// <summary>
	/// Fills only cbSize and leaves the other STATSTG fields at their defaults. If Length throws,
	/// as it does with NotSupportedException on a non-seekable stream, the size stays 0 and no
	/// error reaches the caller.
	/// </summary>
	public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statistics, int flags){
		statistics=default(System.Runtime.InteropServices.ComTypes.STATSTG);
		try {
			statistics.cbSize=stream.Length;
		} catch {
		}
	}
	/// <summary>
	/// Commit ignores its flags and flushes the stream. Revert does nothing, so data already
	/// written is not rolled back.
	/// </summary>
	public void Commit(int flags){
		stream.Flush();
	}
	public void Revert(){
	}

	public void LockRegion(long offset, long count, int lockType){
		throw new StreamComWrapper.NotSupportedComException(StringTable.adwg(1990416697));
	}
	public void UnlockRegion(long offset, long count, int lockType){
		throw new StreamComWrapper.NotSupportedComException(StringTable.adwg(1990416748));
	}

	/// <summary>
	/// Both constructors set HResult to 0x80030001, whether built from a message or from a wrapped
	/// NotSupportedException.
	/// </summary>
	private sealed class NotSupportedComException : SystemException {
		public NotSupportedComException(string message):base(message){this.HResult=unchecked((int)0x80030001);}
		public NotSupportedComException(NotSupportedException inner):base(inner.Message,inner){this.HResult=unchecked((int)0x80030001);}
	}
}

internal sealed partial class NamedValueElement3 : Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected agi Header;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContentElement7 Footer;

	/// <summary>
	/// Calls algc(true) first, which is the state the other constructors start from.
	/// </summary>
	public NamedValueElement3() : base()
	{
		algc(true);
	}

	public NamedValueElement3(WebAlvetor.IG.Atoms.Atom atom, ParseContext context):this()
	{
		if (!Validate(atom,context))
			throw new System.ArgumentException(StringTable.adwg(1990498551));
	}
	public NamedValueElement3(ParseContext context):this()
	{
		if (!__nd9102399f31803ef01d79549(context))
			throw new System.ArgumentException(StringTable.adwg(1990500139));
	}

	public NamedValueElement3(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default):this()
	{
		if (mode==InitMode.On)
			algc(true);
		if (mode==InitMode.Off)
			algc(false);
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	/// <summary>
	/// Adds to the base check that algo() is an AtomDictionary, and the atom constructor throws
	/// when this returns false.
	/// </summary>
	public override bool Validate(WebAlvetor.IG.Atoms.Atom atom,ParseContext context)
	{
		return base.Validate(atom,context) && algo() is AtomDictionary;
	}
	internal override void CollectNames(System.Collections.Generic.List<string> names)
	{
		base.CollectNames (names);
		names.AddRange (new string[]{StringTable.adwg(1990499613),StringTable.adwg(1990474378)});
	}
	/// <summary>
	/// When the base returns 0, the four listed keys map to ElementFlags.Inheritable and any other
	/// name stays 0.
	/// </summary>
	public override ElementFlags ResolveKey(string name)
	{
		ElementFlags flags = base.ResolveKey (name);
		if (flags != 0)
			return flags;
		if (name == StringTable.adwg(1990524616)
			|| name == StringTable.adwg(1990499613)
			|| name == StringTable.adwg(1990484236)
			|| name == StringTable.adwg(1990474378))
			flags = ElementFlags.Inheritable;
		return flags;
	}
	/// <summary>
	/// Uses the same framing as BoundedArrayElement.Serialize: a start check, then four keys in
	/// order, errors given to the writer, and the closing call in finally. A title is written only
	/// when it is non-null and differs from one string-table value.
	/// </summary>
	public override void WriteTo(ElementWriter writer)
	{
		try {
			if (!writer.__n44b977c5a62e178b77d1971d(this))
				return;
			base.WriteTo (writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string title = GetTitle();
			if (title!=StringTable.adwg(1990482605) && title!=null)
				writer.__nb37deacc37298ade0c624e89(title);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			string kind = GetKind();
			if (kind==null)
				writer.__n939bf9a9f8b22deef6899a7c();
			// A null kind gets the writer's null call. Four string-table values are skipped, and
			// any other non-null kind is written.
			if (kind!=StringTable.adwg(1990487155) && kind!=StringTable.adwg(1990474298) && kind!=StringTable.adwg(1990500284) && kind!=StringTable.adwg(1990474318) && kind!=null)
				writer.__nb37deacc37298ade0c624e89(kind);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484236));
			agi header = akvy();
			if (header != null)
				header.__nb9b449f3254bc431ac4e9941(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474378));
			ContentElement7 footer = akwa();
			// Unlike a missing header, which writes nothing, a missing footer is reported through
			// the writer's null call.
			if (footer==null)
				writer.__n939bf9a9f8b22deef6899a7c();
			if (footer != null) {
				if (footer.algn()==null && algj()!=null)
					algj().__ne3881a5bc3975940b2d1c5f9();
				footer.__nb9b449f3254bc431ac4e9941(writer);
			}
			return;
		} catch (System.Exception ex) {
			writer.__n5af374e949600c2c55db5594(this,ex);
			return;
		} finally {
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}
	public string GetTitle()
	{
		return alhb(StringTable.adwg(1990524616));
	}
	public void SetTitle(string value)
	{
		alhc(StringTable.adwg(1990524616),value);
	}
	public string GetKind()
	{
		return alhb(StringTable.adwg(1990499613));
	}
	public void SetKind(string value)
	{
		alhc(StringTable.adwg(1990499613),value);
	}

	public override void ClearReferences()
	{
		base.ClearReferences ();
		Header=null;
		Footer=null;
	}
}

/// <summary>
/// Compares by Order alone, ignoring Data and Length. A null other returns -1, so a non-null
/// instance sorts before null.
/// </summary>
internal sealed class OrderedBytes : IComparable<OrderedBytes>
{
	public byte[] Data;
	public int Order;
	public int Length;
	public OrderedBytes(int order, int length, byte[] data)
	{
		Order=order;
		Length=length;
		Data=data;
	}
	public int CompareTo(OrderedBytes other)
	{
		if (other == null)
			return -1;
		return Order.CompareTo(other.Order);
	}
}

internal static class CollectionHelpers
{
	public static bool IsNullOrEmpty<T>(System.Collections.Generic.ICollection<T> collection)
	{
		return collection==null || !(collection.Count>0);
	}
	/// <summary>
	/// Returns the list itself when the range covers all of it (offset 0 and count equal to Count),
	/// and otherwise a ListSegment over it. For a 10-item list, (0,10) returns the list and (2,5) a
	/// segment. A null list throws.
	/// </summary>
	public static System.Collections.Generic.IList<T> Slice<T>(System.Collections.Generic.IList<T> list, int offset, int count)
	{
		if (offset!=0 || count!=list.Count)
			{System.Collections.Generic.IList<T> segment=new ListSegment<T>(list,offset,count);
			return segment;
			}
		return list;
	}
	/// <summary>
	/// Shallow copy: the elements themselves are not cloned, and a null array throws.
	/// </summary>
	public static T[] CloneArray<T>(T[] array)
	{
		T[] copy = new T[array.Length];
		Array.Copy(array,copy,array.Length);
		return copy;
	}
}

internal sealed class DelegateInvoker
{
	internal readonly DisposableContext Owner;
	internal readonly object Target;
	internal readonly System.Reflection.MethodInfo Method;
	private aku binding;

	/// <summary>
	/// Binds once at construction, so an Owner that cannot bind fails here instead of at the first
	/// call.
	/// </summary>
	public DelegateInvoker(DisposableContext owner, object target, System.Reflection.MethodInfo method){
		Owner=owner;
		Target=target;
		Method=method;
		Refresh();
	}
	/// <summary>
	/// Passes the previous binding back to Owner, which returns the one to keep. This runs again
	/// before every Invoke.
	/// </summary>
	private void Refresh(){
		binding=Owner.__n0f848dd923c73f3c4ba230d6(binding,Target,Method,true);
	}
	/// <summary>
	/// Packs the three arguments into an object array and casts the result to TResult. A null
	/// result with a value-type TResult throws NullReferenceException on unboxing.
	/// </summary>
	public TResult Invoke<T1,T2,T3,TResult>(T1 first, T2 second, T3 third){
		Refresh();
		int status;
		return (TResult)Owner.__nada43c66e22d6d8f7645b203(binding,Target,Method,new object[]{first,second,third},out status);
	}
}
