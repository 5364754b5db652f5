/*
 * Wraps an element whose entries are read and written by key, and adds typed accessors and a
 * checking visitor pass for them. Accept walks every key in a fixed order. For each key it
 * announces the entry with BeginKey, reads the value through its accessor, descends into child
 * elements such as the header, content rectangle, items and tail, and reports arrays whose length
 * differs from the expected count. The cached child wrappers are lent the current visitor only
 * while their values are read, and ResetElements clears them. GetKeyKind and CollectKeys tell
 * callers which key names this type adds to those of its base.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ChartElement : MeasureElement {
	/// <summary>
	/// These fields are cached wrappers for child entries, hidden from debugger views by the
	/// attribute; Accept lends each array wrapper the visitor only while it reads that entry.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected SimpleElement3 HeaderElement;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> DimensionValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement ContentElement;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> BoundsValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> PaddingValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ScaleValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> ItemElements;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> ExtentValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> ExtraIndices;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> TailElements;
	public ChartElement() {
	}
	/// <summary>
	/// Binds to an existing atom under parent; a false return from Initialize becomes an
	/// ArgumentException, so an instance built this way has passed initialization.
	/// </summary>
	public ChartElement(Atom parent, IndirectObject doc) : this() {
		if(!Initialize(parent, doc)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	/// <summary>
	/// Same rule as above, without a parent atom: a failed Initialize throws instead of leaving a
	/// half-built element.
	/// </summary>
	public ChartElement(IndirectObject doc) : this() {
		if(!Initialize(doc)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	/// <summary>
	/// Ownership is set only for Owned or Shared; None leaves whatever default the base applies.
	/// The only state taken from from is its document.
	/// </summary>
	public ChartElement(Element from, CreateMode mode = CreateMode.None) : this() {
		if(mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if(mode == CreateMode.Shared) {
			SetOwnsAtom(false);
		}
		AttachDocument(from.GetDocument());
	}
	/// <summary>
	/// Appends this type's five key names after those added by the base, so base keys come first in
	/// the list.
	/// </summary>
	internal override void CollectKeys(List<string> nodes) {
		base.CollectKeys(nodes);
		nodes.AddRange(new string[] {ManifestStrings.ResolveString(-42074043), ManifestStrings.ResolveString(-42070790), ManifestStrings.ResolveString(-42072690), ManifestStrings.ResolveString(-42026178), ManifestStrings.ResolveString(-42067436)});
	}
	/// <summary>
	/// Defers to the base first, and checks this type's own keys only when the base returns None.
	/// The length of name, and for some lengths one character, picks a single candidate that must
	/// then match exactly. For example, a length-7 name starting with 'G' is compared with one key,
	/// while any other first letter, or a length with no case such as 3 or 6, yields None.
	/// </summary>
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags valid = base.GetKeyKind(name);
		if(valid != ElementFlags.None) {
			return valid;
		}
		// A null name skips the lookup and returns None.
		if(name != null) {
			string key = null;
			switch(name.Length) {
				case 1:
					key = ManifestStrings.ResolveString(-42070790);
					break;
				case 2:
					key = ManifestStrings.ResolveString(-42008893);
					break;
				case 4:
					switch(name[2]) {
					case 'g':
						key = ManifestStrings.ResolveString(-42026236);
						break;
					case 'n':
						key = ManifestStrings.ResolveString(-42026231);
						break;
					case 'p':
						key = ManifestStrings.ResolveString(-42045466);
						break;
					case 'z':
						key = ManifestStrings.ResolveString(-42072690);
						break;
					}
					break;
				case 5:
					key = ManifestStrings.ResolveString(-42048983);
					break;
				case 7:
					switch(name[0]) {
					case 'G':
						key = ManifestStrings.ResolveString(-42026221);
						break;
					case 'V':
						key = ManifestStrings.ResolveString(-42074043);
						break;
					}
					break;
				case 8:
					switch(name[2]) {
					case 'm':
						key = ManifestStrings.ResolveString(-42026131);
						break;
					case 'o':
						key = ManifestStrings.ResolveString(-42026178);
						break;
					case 's':
						key = ManifestStrings.ResolveString(-42067436);
						break;
					}
					break;
				case 9:
					switch(name[1]) {
					case 'm':
						key = ManifestStrings.ResolveString(-42026068);
						break;
					case 'o':
						key = ManifestStrings.ResolveString(-42026164);
						break;
					case 'r':
						key = ManifestStrings.ResolveString(-42026116);
						break;
					case 'v':
						key = ManifestStrings.ResolveString(-42026148);
						break;
					}
					break;
				case 10:
					key = ManifestStrings.ResolveString(-42019041);
					break;
				case 12:
					key = ManifestStrings.ResolveString(-42021087);
					break;
			}
			// The switch only narrows the choice; this exact comparison stops a name that merely
			// shares the length and the tested character from counting as valid.
			if(key != null && name == key) {
				valid = ElementFlags.Valid;
			}
		}
		return valid;
	}
	/// <summary>
	/// Checks the entries in a fixed key order; each report the visitor receives belongs to the key
	/// named by the preceding BeginKey call.
	/// </summary>
	public override void Accept(ContentVisitor visitor) {
		try {
			// Returning here still runs the finally block, so EndElement is called and the visitor
			// cleared even when the visitor declines the element.
			if(!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			// Stores the visitor on this element so GetVisitor can hand it to the array wrappers
			// below; the finally block clears it again.
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string label = GetLabel();
			// A null label, or one equal to the single accepted string, is not reported; any other
			// value goes to ProcessOperator.
			if(!(label == ManifestStrings.ResolveString(-42023221)) && label != null) {
				visitor.ProcessOperator(label);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42074043));
			if(!GetSize().HasValue) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
			SimpleElement3 header = Header();
			if(header == null) {
				visitor.BeginBlock();
			}
			if(header != null) {
				header.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42008893));
			Code();
			visitor.BeginKey(ManifestStrings.ResolveString(-42026131));
			Title();
			visitor.BeginKey(ManifestStrings.ResolveString(-42072690));
			IList<int> dimensions = Dimensions();
			if(dimensions == null) {
				visitor.BeginBlock();
			}
			int c;
			if(dimensions != null) {
				c = dimensions.Count;
				// SetSize receives the expected count first and the actual count second, so a
				// three-element list here gives SetSize(2, 3).
				if(c != 2) {
					visitor.SetSize(2, c);
				}
				// The visitor is lent to the wrapper only for the reads, and finally clears it
				// even if a read throws; the same pattern repeats for each array below.
				try {
					DimensionValues.SetVisitor(GetVisitor());
					for(int i = 0; i < c; i++) {
						// Each value is read and discarded while the wrapper holds the visitor.
						_ = dimensions[i];
					}
				} finally {
					DimensionValues.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026178));
			RectangleElement content = Content();
			if(content == null) {
				visitor.BeginBlock();
			}
			if(content != null) {
				content.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026116));
			IList<double> bounds = Bounds();
			if(bounds != null) {
				c = bounds.Count;
				// Bounds expects four numbers, padding eight and scale two; a null entry skips the
				// count check.
				if(c != 4) {
					visitor.SetSize(4, c);
				}
				try {
					BoundsValues.SetVisitor(GetVisitor());
					for(int i = 0; i < c; i++) {
						_ = bounds[i];
					}
				} finally {
					BoundsValues.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42067436));
			IList<double> padding = Padding();
			if(padding == null) {
				visitor.BeginBlock();
			}
			if(padding != null) {
				c = padding.Count;
				if(c != 8) {
					visitor.SetSize(8, c);
				}
				try {
					PaddingValues.SetVisitor(GetVisitor());
					for(int i = 0; i < c; i++) {
						_ = padding[i];
					}
				} finally {
					PaddingValues.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019041));
			IList<double> scale = Scale();
			if(scale != null) {
				c = scale.Count;
				if(c != 2) {
					visitor.SetSize(2, c);
				}
				try {
					ScaleValues.SetVisitor(GetVisitor());
					for(int i = 0; i < c; i++) {
						_ = scale[i];
					}
				} finally {
					ScaleValues.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026164));
			string caption = Caption();
			// Null and three resolved strings pass silently; any other caption goes to
			// ProcessOperator.
			if(!(caption == ManifestStrings.ResolveString(-42012430)) && !(caption == ManifestStrings.ResolveString(-42026052)) && !(caption == ManifestStrings.ResolveString(-42067290)) && caption != null) {
				visitor.ProcessOperator(caption);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42048983));
			ArrayElement<Element> items = Items();
			// Items have no expected count; each non-null child is visited in order and null slots
			// are skipped.
			if(items != null) {
				c = items.Count;
				try {
					ItemElements.SetVisitor(GetVisitor());
					for(int i = 0; i < c; i++) {
						Element item = items[i];
						if(item != null) {
							item.Accept(visitor);
						}
					}
				} finally {
					ItemElements.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026231));
			double? opacity = Opacity();
			// Only values outside 0 to 1 are reported, so 1.5 is reported while 0 and 1 are not.
			// Lifted comparisons with a null opacity are false, so a missing entry is never
			// reported.
			if(opacity < 0d) {
				visitor.ProcessOperator(opacity.ToString());
			}
			if(opacity > 1d) {
				visitor.ProcessOperator(opacity.ToString());
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026148));
			Visible();
			visitor.BeginKey(ManifestStrings.ResolveString(-42026068));
			IList<int> extent = Extent();
			if(extent != null) {
				c = extent.Count;
				if(c != 2) {
					visitor.SetSize(2, c);
				}
				try {
					ExtentValues.SetVisitor(GetVisitor());
					for(int i = 0; i < c; i++) {
						_ = extent[i];
					}
				} finally {
					ExtentValues.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42026221));
			IList<int> extra = Extra();
			// Like items, extra has no expected length, so only the reads happen.
			if(extra != null) {
				c = extra.Count;
				try {
					ExtraIndices.SetVisitor(GetVisitor());
					for(int i = 0; i < c; i++) {
						_ = extra[i];
					}
				} finally {
					ExtraIndices.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42021087));
			Enabled();
			visitor.BeginKey(ManifestStrings.ResolveString(-42026236));
			ArrayElement<Element> tail = Tail();
			if(tail != null) {
				c = tail.Count;
				try {
					TailElements.SetVisitor(GetVisitor());
					for(int i = 0; i < c; i++) {
						Element item = tail[i];
						if(item != null) {
							item.Accept(visitor);
						}
					}
				} finally {
					TailElements.SetVisitor(null);
				}
			}
			return;
		} catch(Exception x) {
			visitor.ReportError(this, x);
			return;
		} finally {
			// Clearing the visitor before EndElement leaves none attached once the pass is over,
			// whichever path left the try.
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	/// <summary>
	/// Each getter and setter pair reads and writes one entry under its resolved key; Code and
	/// Title use name values, while Caption uses a string value.
	/// </summary>
	public string Code() {
		return GetNameValue(ManifestStrings.ResolveString(-42008893));
	}
	public void Code(string value) {
		SetNameValue(ManifestStrings.ResolveString(-42008893), value);
	}
	public string Title() {
		return GetNameValue(ManifestStrings.ResolveString(-42026131));
	}
	public void Title(string value) {
		SetNameValue(ManifestStrings.ResolveString(-42026131), value);
	}
	public string Caption() {
		return GetStringValue(ManifestStrings.ResolveString(-42026164));
	}
	public void Caption(string value) {
		SetStringValue(ManifestStrings.ResolveString(-42026164), value);
	}
	/// <summary>
	/// Nullable in both directions; Accept treats a null value as in range.
	/// </summary>
	public double? Opacity() {
		return GetDoubleValue(ManifestStrings.ResolveString(-42026231));
	}
	public void Opacity(double? value) {
		SetDoubleValue(ManifestStrings.ResolveString(-42026231), value);
	}
	public bool? Visible() {
		return GetBoolValue(ManifestStrings.ResolveString(-42026148));
	}
	public void Visible(bool? value) {
		SetBoolValue(ManifestStrings.ResolveString(-42026148), value);
	}
	public bool? Enabled() {
		return GetBoolValue(ManifestStrings.ResolveString(-42021087));
	}
	public void Enabled(bool? value) {
		SetBoolValue(ManifestStrings.ResolveString(-42021087), value);
	}
	/// <summary>
	/// Runs the base reset first, then drops every cached child wrapper this type holds.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		HeaderElement = null;
		DimensionValues = null;
		ContentElement = null;
		BoundsValues = null;
		PaddingValues = null;
		ScaleValues = null;
		ItemElements = null;
		ExtentValues = null;
		ExtraIndices = null;
		TailElements = null;
	}
	/// <summary>
	/// Two static factory slots shared by every instance of the class.
	/// </summary>
	private static class ChartDefaults {
		public static Element.ElementFactory Primary;
		public static Element.ElementFactory Secondary;
	}
}
