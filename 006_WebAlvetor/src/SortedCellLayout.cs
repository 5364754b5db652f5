/*
 * Reorders the child elements of an SvgDocument and defines several keyed element types, an
 * operation and a configuration entry. SortedCellLayout wraps each child in a CellEntry holding
 * its original index, a row from the structure tree's page number, a column picked among given
 * regions, and its bounds. ArrangeRows or ArrangeColumns sorts those entries and rewrites the
 * child array in that order. SplitIntoCells builds a region list of a top band, equal cells and a
 * bottom band. Each element class names and classifies its keys and, in Accept, reports them to a
 * ContentVisitor in a fixed order between BeginElement and EndElement.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue7;
internal sealed class SortedCellLayout {
	/// <summary>
	/// One entry per child in enumeration order; sorting reorders this list, but each entry's index
	/// still points at the child's original slot, which is what ApplyOrder relies on.
	/// </summary>
	private List<SortedCellLayout.CellEntry> entries;
	private SortedCellLayout() { }
	/// <summary>
	/// Indexes run 0..n-1 in enumeration order. A child that is not an SvgDocument is passed as
	/// null, so its entry keeps row 0 and empty bounds but still goes through the region check for
	/// a column.
	/// </summary>
	private SortedCellLayout(StructureTree structureTree,ArrayElement<Element> elements,List<XRect2> regions) {
		this.entries = new List<SortedCellLayout.CellEntry>();
		int i = 0;
		foreach (Element p in elements) {
			this.entries.Add(new SortedCellLayout.CellEntry(structureTree,i++,(p as SvgDocument),regions));
		}
	}
	/// <summary>
	/// The sort has to finish before ApplyOrder, because ApplyOrder reads each entry's index to
	/// pick the child for the next slot.
	/// </summary>
	public static void ArrangeRows(StructureTree structureTree,SvgDocument document,List<XRect2> regions) {
		SortedCellLayout layout = new SortedCellLayout(structureTree,document.GetChildren(),regions);
		layout.SortByRow();
		layout.ApplyOrder(document.GetChildren());
	}
	public static void ArrangeColumns(StructureTree structureTree,SvgDocument document,List<XRect2> regions) {
		SortedCellLayout layout = new SortedCellLayout(structureTree,document.GetChildren(),regions);
		layout.SortByColumn();
		layout.ApplyOrder(document.GetChildren());
	}
	/// <summary>
	/// Returns count + 2 rectangles: the top band, then the cells left to right, then the bottom
	/// band. With count 0 the loop is skipped and only the two bands are returned.
	/// </summary>
	public static List<XRect2> SplitIntoCells(XRect2 rect,double margin,double gutter,int count) {
		// Top is treated as the upper edge, so the top band spans from Top - margin up to Top and
		// the bottom band from Bottom up to Bottom + margin.
		XRect2 top = XRect2.FromEdges(rect.Left,rect.Top - margin,rect.Right,rect.Top);
		XRect2 bottom = XRect2.FromEdges(rect.Left,rect.Bottom,rect.Right,rect.Bottom + margin);
		XRect2 middle = XRect2.FromEdges(rect.Left,rect.Bottom + margin,rect.Right,rect.Top - margin);
		List<XRect2> list = new List<XRect2>();
		list.Add(top);
		// Example: a middle band 100 wide, gutter 5 and count 3 gives w = (100 - 10) / 3 = 30, so
		// the cells are offset by 5, 35 and 65.
		double w = (middle.Width - 2.0 * gutter) / count;
		for (int i = 0; i < count; i++) {
			XRect2 a = new XRect2(middle.Text);
			a.Width = w;
			// Each cell, a copy of middle, is moved right by i * width + gutter (SetBottomLeft moves
			// by an offset), so it stays in the middle band.
			a.SetBottomLeft(i * a.Width + gutter,0.0);
			// The outer cells are stretched to the band's edges so the row covers the full middle
			// width. With count 1 only the Left edge is snapped, because the else branch is not
			// reached when i is 0.
			if (i == 0) a.Left = middle.Left;
			else if (i == count - 1) a.Right = middle.Right;
			list.Add(a);
		}
		list.Add(bottom);
		return list;
	}
	/// <summary>
	/// The children are copied out before the backing array is cleared, since the entries refer to
	/// children by their position before the reorder.
	/// </summary>
	private void ApplyOrder(ArrayElement<Element> elements) {
		Element[] items = new Element[elements.Count];
		elements.CopyTo(items,0);
		ArrayAtom array = elements.GetArray();
		array.Clear();
		foreach (SortedCellLayout.CellEntry c in this.entries) {
			Element p = items[c.GetIndex()];
			// Each child goes back as its atom or its reference, in the order of the sorted
			// entries.
			array.Append(p.GetAtomOrReference());
		}
	}
	/// <summary>
	/// Sorts by row, then column, then vertical position with a 3-unit tolerance. Example: tops 700
	/// and 650 put the 700 entry first; tops 700 and 698.5 differ by only 1.5, so Left ascending
	/// decides.
	/// </summary>
	private void SortByRow() {
		this.entries.Sort(delegate(SortedCellLayout.CellEntry a,SortedCellLayout.CellEntry b) {
			if (a.GetRow() != b.GetRow()) {
				return a.GetRow().CompareTo(b.GetRow());
			} else if (a.GetColumn() != b.GetColumn()) {
				return a.GetColumn().CompareTo(b.GetColumn());
			} else if (Math.Abs(a.GetBounds().Top - b.GetBounds().Top) > 3.0) {
				return b.GetBounds().Top.CompareTo(a.GetBounds().Top);
			} else return a.GetBounds().Left.CompareTo(b.GetBounds().Left);
		});
	}
	/// <summary>
	/// Same row and column keys as SortByRow, but within a cell, Lefts more than 3 apart put the
	/// larger Left first; closer Lefts fall back to Top ascending.
	/// </summary>
	private void SortByColumn() {
		this.entries.Sort(delegate(SortedCellLayout.CellEntry a,SortedCellLayout.CellEntry b) {
			if (a.GetRow() != b.GetRow()) {
				return a.GetRow().CompareTo(b.GetRow());
			} else if (a.GetColumn() != b.GetColumn()) {
				return a.GetColumn().CompareTo(b.GetColumn());
			} else if (Math.Abs(a.GetBounds().Left - b.GetBounds().Left) > 3.0) {
				return b.GetBounds().Left.CompareTo(a.GetBounds().Left);
			} else return a.GetBounds().Top.CompareTo(b.GetBounds().Top);
		});
	}
	internal sealed class CellEntry {
		private int index;
		private SvgDocument element;
		private int row;
		private int column;
		private XRect2 bounds;
		/// <summary>
		/// Column starts at 0 and stays there unless some region yields a positive area.
		/// </summary>
		public CellEntry(StructureTree structureTree,int index,SvgDocument document,List<XRect2> regions) {
			this.SetIndex(index);
			this.SetColumn(0);
			this.SetElement(document);
			if (document != null) {
				// The row is the page number the structure tree gives for the document's binding.
				this.SetRow(structureTree.GetPageNumber(ElementExtensions.GetElementBinding(document)));
				// These bounds are replaced below by the first AnnotationColorElement child whose
				// AppearanceElement is non-null; the break makes the first match win.
				this.SetBounds(ElementExtensions.ExtractFirstValue(document));
				foreach (Element elt in document.GetChildren()) {
					if (elt is AnnotationColorElement) {
						RectangleElement rect = ((AnnotationColorElement)elt).AppearanceElement();
						if (rect != null) {
							this.SetBounds(XRect2.FromValues(rect.GetCoordinates()));
							break;
						}
					}
				}
			}
			// Guarantees non-null bounds so the area computations below never work on a null
			// rectangle.
			if (this.GetBounds() == null) this.SetBounds(new XRect2());
			if (regions != null) {
				// d1 is the largest region area found so far and d2 is the entry's own area.
				double d1 = 0.0;
				double d2 = this.GetBounds().Height * this.GetBounds().Width;
				for (int i = 0; i < regions.Count; i++) {
					// The region is applied through CopyFrom on a clone, so the entry's own bounds
					// stay unchanged.
					XRect2 r = this.GetBounds().Clone();
					r.CopyFrom(regions[i]);
					double d3 = r.Height * r.Width;
					// The comparison is strictly greater, so ties keep the earlier region.
					// Example: areas 10, 40 and 25 with own area 100 give column 1.
					if (d3 > 0.0 && d3 > d1) {
						this.SetColumn(i);
						// An area equal to the entry's own area ends the scan at once, so later
						// regions are not considered.
						if (d3 == d2) break;
						else d1 = d3;
					}
				}
			}
		}
		public int GetIndex() {
			return this.index;
		}
		public void SetIndex(int value) {
			this.index = value;
		}
		public SvgDocument GetElement() {
			return this.element;
		}
		public void SetElement(SvgDocument value) {
			this.element = value;
		}
		public int GetRow() {
			return this.row;
		}
		public void SetRow(int value) {
			this.row = value;
		}
		public int GetColumn() {
			return this.column;
		}
		public void SetColumn(int value) {
			this.column = value;
		}
		public XRect2 GetBounds() {
			return this.bounds;
		}
		public void SetBounds(XRect2 value) {
			this.bounds = value;
		}
	}
}
/// <summary>
/// Its Kind is ToggleQuality, and Accept returns null for any evaluator, so evaluating it yields no
/// expression.
/// </summary>
internal sealed class ToggleQualityOption:Operation {
	public ToggleQualityOption() {}
	public override string ToString() {
		// The label comes from the ManifestStrings table and not from a literal.
		return ManifestStrings.ResolveString(-42058215);
	}
	public override OperatorKind Kind() {
			return OperatorKind.ToggleQuality;
	}
	public override Expression2 Accept(Evaluator2 evaluator) {
		return null;
	}
}
internal sealed partial class SizedFrame:CaptionElement3 {
	/// <summary>
	/// These cached child elements are cleared by ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> values;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GraphicElement2 styleRef;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element child;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TypedArrayElement handler;
	/// <summary>
	/// New frames own their atom by default.
	/// </summary>
	public SizedFrame() {
		this.SetOwnsAtom(true);
	}
	public SizedFrame(Atom atom,IndirectObject indirect):this() {
		// Fails fast if the atom cannot back this element.
		if (!this.Initialize(atom,indirect)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
	public SizedFrame(IndirectObject indirect):this() {
		if (!this.Initialize(indirect)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}
	/// <summary>
	/// this() has already set ownership to true, so only MakeCopyForException changes it. The new
	/// element is attached to the same document as cloneFrom.
	/// </summary>
	public SizedFrame(Element cloneFrom,CreateMode cloneMethod = CreateMode.BuildForDestination):this() {
		if (cloneMethod == CreateMode.MakeCopyForFinish) this.SetOwnsAtom(true);
		if (cloneMethod == CreateMode.MakeCopyForException) this.SetOwnsAtom(false);
		this.AttachDocument(cloneFrom.GetDocument());
	}
	/// <summary>
	/// Appends eight keys after the base class's keys.
	/// </summary>
	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[]{ ManifestStrings.ResolveString(-42045466),ManifestStrings.ResolveString(-42070989),ManifestStrings.ResolveString(-42008641),ManifestStrings.ResolveString(-42073311),ManifestStrings.ResolveString(-42031350),ManifestStrings.ResolveString(-42031334),ManifestStrings.ResolveString(-42031339),ManifestStrings.ResolveString(-42073340) });
	}
	/// <summary>
	/// A non-None answer from the base class wins. Ten keys are classified here, nine as Atomic and
	/// one as Composite, including two keys that CollectKeys does not add. Unknown keys stay None.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != ElementFlags.None) return kind;
		if (key == ManifestStrings.ResolveString(-42045466)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42070989)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42008641)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42073311)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42031350)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42031334)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42031339)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42073340)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42022160)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42031258)) kind = ElementFlags.Composite;
		return kind;
	}
	public override void Accept(ContentVisitor visitor) {
		try {
			// Returning here still runs the finally block, so EndElement is called even when
			// BeginElement declines.
			if (!visitor.BeginElement(this)) return;
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = this.GetText();
			// A missing value opens a block, and a value equal to the resolved default string is
			// not passed to ProcessOperator.
			if (text == null) visitor.BeginBlock();
			if (text != ManifestStrings.ResolveString(-42072043) && text != null) visitor.ProcessOperator(text);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string frameName = this.Name();
			if (frameName == null) visitor.BeginBlock();
			if (frameName != ManifestStrings.ResolveString(-42021363) && frameName != null) visitor.ProcessOperator(frameName);
			visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
			// The return value is unused. Only the read happens, and it happens while the visitor
			// is set.
			this.Caption();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073311));
			if (this.Source() == null) visitor.BeginBlock();
			visitor.BeginKey(ManifestStrings.ResolveString(-42031350));
			this.Width();
			visitor.BeginKey(ManifestStrings.ResolveString(-42031334));
			this.Height();
			visitor.BeginKey(ManifestStrings.ResolveString(-42031339));
			IList<double> valueList = this.Values();
			if (valueList != null) {
				int count = valueList.Count;
				try {
					// The values array carries this element's visitor only while its items are
					// read; the finally block detaches it even if a read throws.
					this.values.SetVisitor(this.GetVisitor());
					for (int i = 0; i < count; i++) {
						_ = valueList[i];
					}
				} finally {
					this.values.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073340));
			GraphicElement2 style = this.StyleRef();
			if (style != null) {
				// A style held directly and not by reference closes the current block before it is
				// visited.
				if (style.GetReference() == null && this.GetVisitor() != null) this.GetVisitor().EndBlock();
				style.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42022160));
			Element childElement = this.Child();
			// A child stored as a name passes its text on unless it is null or matches one of the
			// three resolved strings.
			if (childElement != null && childElement.GetAtom() is NameAtom) {
				string name = ((NameAtom)childElement.GetAtom()).Text;
				if (name != ManifestStrings.ResolveString(-42021393) && name != ManifestStrings.ResolveString(-42021386) && name != ManifestStrings.ResolveString(-42021410) && name != null) visitor.ProcessOperator(name);
			}
			if (childElement != null) childElement.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42031258));
			TypedArrayElement handlerElement = this.Handler();
			if (handlerElement != null) {
				if (handlerElement.GetReference() == null && this.GetVisitor() != null) this.GetVisitor().EndBlock();
				handlerElement.Accept(visitor);
			}
			return;
		} catch (Exception e) {
			visitor.ReportError(this,e);
		} finally {
			// Runs on every path, including the early return, so the element never keeps a stale
			// visitor.
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string Name() {
		return this.GetStringValue(ManifestStrings.ResolveString(-42070989));
	}
	public void SetName(string value) {
		this.SetStringValue(ManifestStrings.ResolveString(-42070989),value);
	}
	public string Caption() {
		return this.GetStringValue(ManifestStrings.ResolveString(-42008641));
	}
	public void SetCaption(string value) {
		this.SetStringValue(ManifestStrings.ResolveString(-42008641),value);
	}
	public string Source() {
		return this.GetStringValue(ManifestStrings.ResolveString(-42073311));
	}
	public void SetSource(string value) {
		this.SetStringValue(ManifestStrings.ResolveString(-42073311),value);
	}
	public System.Nullable<int> Width() {
		return this.GetIntValue(ManifestStrings.ResolveString(-42031350));
	}
	public void SetWidth(System.Nullable<int> value) {
		this.SetIntValue(ManifestStrings.ResolveString(-42031350),value);
	}
	public System.Nullable<int> Height() {
		return this.GetIntValue(ManifestStrings.ResolveString(-42031334));
	}
	public void SetHeight(System.Nullable<int> value) {
		this.SetIntValue(ManifestStrings.ResolveString(-42031334),value);
	}
	/// <summary>
	/// Clears the cached children so they are rebuilt from the atom the next time they are read.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		this.values = null;
		this.styleRef = null;
		this.child = null;
		this.handler = null;
	}
	private static class FrameSchemaCache {
		public static Element.ElementFactory Schema;
	}
}
/// <summary>
/// Unlike the other element classes here, the default constructor leaves atom ownership unset.
/// </summary>
internal sealed class MeasuredElement:Element {
	public MeasuredElement() {}
	public MeasuredElement(Atom atom,IndirectObject indirect):this() {
		if (!this.Initialize(atom,indirect)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
	public MeasuredElement(IndirectObject indirect):this() {
		if (!this.Initialize(indirect)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}
	public MeasuredElement(Element cloneFrom,CreateMode cloneMethod = CreateMode.BuildForDestination):this() {
		if (cloneMethod == CreateMode.MakeCopyForFinish) this.SetOwnsAtom(true);
		if (cloneMethod == CreateMode.MakeCopyForException) this.SetOwnsAtom(false);
		this.AttachDocument(cloneFrom.GetDocument());
	}
	/// <summary>
	/// Initialization fails unless the atom is a dictionary, and the constructors then throw.
	/// </summary>
	public override bool Initialize(Atom atom,IndirectObject indirect) {
		return base.Initialize(atom,indirect) && this.GetAtom() is DictAtom;
	}
	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[]{ ManifestStrings.ResolveString(-42045496),ManifestStrings.ResolveString(-42073366) });
	}
	/// <summary>
	/// Three keys are classified as Atomic, though CollectKeys adds only two of them.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != ElementFlags.None) return kind;
		if (key == ManifestStrings.ResolveString(-42045466)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42045496)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42073366)) kind = ElementFlags.Atomic;
		return kind;
	}
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) return;
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string alias = this.Alias();
			if (alias != ManifestStrings.ResolveString(-42022190) && alias != null) visitor.ProcessOperator(alias);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			string target = this.Target();
			if (target == null) visitor.BeginBlock();
			// A target whose text equals this key's own name is not passed on.
			if (target != ManifestStrings.ResolveString(-42045496) && target != null) visitor.ProcessOperator(target);
			visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
			// A missing Weight opens a block, and a present one adds nothing.
			if (!this.Weight().HasValue) visitor.BeginBlock();
			return;
		} catch (Exception e) {
			visitor.ReportError(this,e);
		} finally {
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string Alias() {
		return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
	}
	public void SetAlias(string value) {
		this.SetStringValue(ManifestStrings.ResolveString(-42045466),value);
	}
	public string Target() {
		return this.GetStringValue(ManifestStrings.ResolveString(-42045496));
	}
	public void SetTarget(string value) {
		this.SetStringValue(ManifestStrings.ResolveString(-42045496),value);
	}
	public System.Nullable<double> Weight() {
		return this.GetDoubleValue(ManifestStrings.ResolveString(-42073366));
	}
	public void SetWeight(System.Nullable<double> value) {
		this.SetDoubleValue(ManifestStrings.ResolveString(-42073366),value);
	}
	public override void ResetElements() {
		base.ResetElements();
	}
}
internal sealed partial class GroupElement14:PageElement2 {
	/// <summary>
	/// These cached children are cleared by ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected LayerElement content;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element body;
	public GroupElement14() {
		this.SetOwnsAtom(true);
	}
	public GroupElement14(Atom atom,IndirectObject indirect):this() {
		if (!this.Initialize(atom,indirect)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
	public GroupElement14(IndirectObject indirect):this() {
		if (!this.Initialize(indirect)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}
	public GroupElement14(Element cloneFrom,CreateMode cloneMethod = CreateMode.BuildForDestination):this() {
		if (cloneMethod == CreateMode.MakeCopyForFinish) this.SetOwnsAtom(true);
		if (cloneMethod == CreateMode.MakeCopyForException) this.SetOwnsAtom(false);
		this.AttachDocument(cloneFrom.GetDocument());
	}
	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[]{ ManifestStrings.ResolveString(-42070989),ManifestStrings.ResolveString(-42070290) });
	}
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != ElementFlags.None) return kind;
		if (key == ManifestStrings.ResolveString(-42070989)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42055035)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42070290)) kind = ElementFlags.Atomic;
		else if (key == ManifestStrings.ResolveString(-42067397)) kind = ElementFlags.Atomic;
		return kind;
	}
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) return;
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string source = this.GetSource();
			if (source == null) visitor.BeginBlock();
			// A source equal to the content key's name is skipped, like a null source.
			if (source != ManifestStrings.ResolveString(-42070290) && source != null) visitor.ProcessOperator(source);
			visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
			this.GetTagValue();
			visitor.BeginKey(ManifestStrings.ResolveString(-42070290));
			LayerElement layer = this.Content();
			// A missing content layer opens a block, and a present one is visited in place.
			if (layer == null) visitor.BeginBlock();
			if (layer != null) layer.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
			Element bodyElement = this.Body();
			if (bodyElement != null) bodyElement.Accept(visitor);
			return;
		} catch (Exception e) {
			visitor.ReportError(this,e);
		} finally {
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string GetTagValue() {
		return this.GetNameValue(ManifestStrings.ResolveString(-42055035));
	}
	public void SetTagValue(string value) {
		this.SetNameValue(ManifestStrings.ResolveString(-42055035),value);
	}
	public override void ResetElements() {
		base.ResetElements();
		this.content = null;
		this.body = null;
	}
	private static class GroupSchemaCache {
		public static Element.ElementFactory Schema;
	}
}
internal sealed partial class ContainerElement11:Element {
	/// <summary>
	/// These cached children are cleared by ResetElements. The default constructor does not take
	/// atom ownership.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GroupElement20<SimpleElement3> primary;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ContainerElement6> items;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<GraphicElement> children;
	public ContainerElement11() {}
	public ContainerElement11(Atom atom,IndirectObject indirect):this() {
		if (!this.Initialize(atom,indirect)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
	public ContainerElement11(IndirectObject indirect):this() {
		if (!this.Initialize(indirect)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}
	public ContainerElement11(Element cloneFrom,CreateMode cloneMethod = CreateMode.BuildForDestination):this() {
		if (cloneMethod == CreateMode.MakeCopyForFinish) this.SetOwnsAtom(true);
		if (cloneMethod == CreateMode.MakeCopyForException) this.SetOwnsAtom(false);
		this.AttachDocument(cloneFrom.GetDocument());
	}
	/// <summary>
	/// Requires a dictionary atom, as MeasuredElement does.
	/// </summary>
	public override bool Initialize(Atom atom,IndirectObject indirect) {
		return base.Initialize(atom,indirect) && this.GetAtom() is DictAtom;
	}
	/// <summary>
	/// All four keys here are Inheritable, not Atomic. This class does not override CollectKeys.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != ElementFlags.None) return kind;
		if (key == ManifestStrings.ResolveString(-42045466)) kind = ElementFlags.Inheritable;
		else if (key == ManifestStrings.ResolveString(-42030212)) kind = ElementFlags.Inheritable;
		else if (key == ManifestStrings.ResolveString(-42030263)) kind = ElementFlags.Inheritable;
		else if (key == ManifestStrings.ResolveString(-42030254)) kind = ElementFlags.Inheritable;
		return kind;
	}
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) return;
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string code = this.Code();
			if (code != ManifestStrings.ResolveString(-42022883) && code != null) visitor.ProcessOperator(code);
			visitor.BeginKey(ManifestStrings.ResolveString(-42030212));
			GroupElement20<SimpleElement3> primaryElement = this.Primary();
			if (primaryElement != null) primaryElement.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42030263));
			ArrayElement<ContainerElement6> itemArray = this.Items();
			if (itemArray != null) {
				int count = itemArray.Count;
				// Each array carries this element's visitor only during its loop, and null items
				// are skipped rather than visited.
				try {
					this.items.SetVisitor(this.GetVisitor());
					for (int i = 0; i < count; i++) {
						ContainerElement6 item = itemArray[i];
						if (item != null) item.Accept(visitor);
					}
				} finally {
					this.items.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42030254));
			ArrayElement<GraphicElement> childArray = this.Children();
			if (childArray != null) {
				int count = childArray.Count;
				try {
					this.children.SetVisitor(this.GetVisitor());
					for (int i = 0; i < count; i++) {
						GraphicElement graphic = childArray[i];
						if (graphic != null) graphic.Accept(visitor);
					}
				} finally {
					this.children.SetVisitor(null);
				}
			}
			return;
		} catch (Exception e) {
			visitor.ReportError(this,e);
		} finally {
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string Code() {
		return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
	}
	public void SetCode(string value) {
		this.SetStringValue(ManifestStrings.ResolveString(-42045466),value);
	}
	public override void ResetElements() {
		base.ResetElements();
		this.primary = null;
		this.items = null;
		this.children = null;
	}
}
/// <summary>
/// Each access to ModuleType goes through syncRoot, so reads and writes of the indexer are
/// serialized per instance.
/// </summary>
internal sealed class ModuleConfigEntry:ConfigurationElement,ICloneable {
	/// <summary>
	/// The field initializer runs before the constructor body, so the lock in the constructor
	/// already has an object.
	/// </summary>
	private object syncRoot = new object();
	public ModuleConfigEntry(ImportModuleKind moduleType) {
		lock (this.syncRoot) {
			this.ModuleType = moduleType;
		}
	}
	/// <summary>
	/// The key is derived from ModuleType and has no setter. Casting to
	/// XImageLoadOptions.ModuleType maps by numeric value, and Enum.ToString yields the number when
	/// no member matches.
	/// </summary>
	[ConfigurationProperty("Name",IsRequired = true,IsKey = true)]
	public string ModuleName {
		get {
			lock (this.syncRoot) {
				XImageLoadOptions.ModuleType mt = (XImageLoadOptions.ModuleType)this.ModuleType;
				return mt.ToString();
			}
		}
	}
	[ConfigurationProperty("ModuleType")]
	public ImportModuleKind ModuleType {
		get {
			lock (this.syncRoot) {
				return (ImportModuleKind)this["ModuleType"];
			}
		}
		set {
			lock (this.syncRoot) {
				this["ModuleType"] = value;
			}
		}
	}
	/// <summary>
	/// The copy carries only ModuleType and gets its own lock object.
	/// </summary>
	public object Clone() {
		return new ModuleConfigEntry(this.ModuleType);
	}
}
