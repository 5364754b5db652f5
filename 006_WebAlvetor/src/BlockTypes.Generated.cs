/*
 * Four element classes wrap dictionary-like atoms behind typed getters and setters, each keyed by
 * a string resolved through ManifestStrings, plus a small coordinate struct. GetKeyKind always
 * defers to the base class and only classifies a key locally when the base answers Unknown. Accept
 * drives a ContentVisitor through a fixed sequence. BeginElement gates the walk, then base.Accept
 * and SetVisitor run, then BeginKey is called once per key in a set order, with nested children
 * accepting the same visitor. Any exception is handed to ReportError, and a finally block clears
 * the stored visitor and calls EndElement. ResetElements clears base state before dropping any
 * cached child references a class holds.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class OptionalFlagElement : WebAlvetor.IG.Elements.Element{
	/// <summary>
	/// Cached child element, hidden from debugger views; ResetElements sets it back to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ImageElement2 Inner;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ResourceLinkElement Extra;
	public OptionalFlagElement() : base(){ }
	/// <summary>
	/// Throws ArgumentException whenever Initialize returns false, which for this class includes
	/// the atom not being a DictAtom.
	/// </summary>
	public OptionalFlagElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source) : this() {
		if (!Initialize(atom, source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	/// <summary>
	/// Same contract as the atom constructor, but only the source object is passed to Initialize.
	/// </summary>
	public OptionalFlagElement(IndirectObject source) : this() {
		if (!Initialize(source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	/// <summary>
	/// Identifying forces atom ownership on and AllButIdentifying forces it off; any other mode,
	/// including the default Maximum, leaves ownership as the base constructor set it. Only the
	/// document of other is taken here, and a null other throws NullReferenceException at
	/// GetDocument.
	/// </summary>
	public OptionalFlagElement(WebAlvetor.IG.Elements.Element other, CreateMode mode = CreateMode.Maximum): this(){
		if (mode == CreateMode.Identifying) {
			base.SetOwnsAtom(true);
		}
		if (mode == CreateMode.AllButIdentifying) {
			base.SetOwnsAtom(false);
		}
		base.AttachDocument(other.GetDocument());
	}
	/// <summary>
	/// Short-circuit order matters: the base runs first, and a non-dictionary atom yields false
	/// even when the base succeeded.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source){
		return base.Initialize(atom, source) && GetAtom() is DictAtom;
	}
	/// <summary>
	/// Base keys are appended first, so this class's key always follows them in the list.
	/// </summary>
	internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[] {
			ManifestStrings.ResolveString(-42070132),
		});
	}
	/// <summary>
	/// A base answer other than Unknown wins outright. Otherwise the three local keys are tested in
	/// order: the first two map to String, the third to Long, and any other key stays Unknown.
	/// </summary>
	public override ElementFlags GetKeyKind(string key){
		ElementFlags kind = base.GetKeyKind(key);if(kind != ElementFlags.Unknown){return kind;}
		if (key == ManifestStrings.ResolveString(-42070132)) {
			kind = ElementFlags.String;
		}
		else if (key == ManifestStrings.ResolveString(-42070120)) {
			kind = ElementFlags.String;
		}
		else if (key == ManifestStrings.ResolveString(-42070047)) {
			kind = ElementFlags.Long;
		}
		return kind;
	}
	public override void Accept(ContentVisitor visitor){
		// When BeginElement returns false the early return still runs the finally block, so
		// EndElement and the visitor reset happen either way.
		try { if (!visitor.BeginElement(this)){ return; }
		base.Accept(visitor);
		// Stores the visitor on the element so nested code can reach it through GetVisitor; the
		// finally block clears it again.
		base.SetVisitor(visitor);
		visitor.BeginKey(ManifestStrings.ResolveString(-42070132));
		ImageElement2 inner = GetInner();
		// An absent inner child opens a block. A present child with no reference closes the
		// current block before it accepts the visitor, but only while a visitor is stored.
		if (inner == null) {
			visitor.BeginBlock();
		}
		if (inner != null) {
			if (inner.GetReference() == null && base.GetVisitor() != null) {
				base.GetVisitor().EndBlock();
			}
			inner.Accept(visitor);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42070120));
		GetFlag();
		visitor.BeginKey(ManifestStrings.ResolveString(-42070047));
		ResourceLinkElement extra = GetExtra();
		if (extra != null) {
			extra.Accept(visitor);
		}
		}
		catch (System.Exception error){ visitor.ReportError(this, error); }
		finally {
			// Runs on success, early return and reported error alike, so no stale visitor stays
			// attached after Accept.
			base.SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public System.Nullable<bool> GetFlag() {return base.GetBoolValue(ManifestStrings.ResolveString(-42070120));}
	public void SetFlag(System.Nullable<bool> value) {base.SetBoolValue(ManifestStrings.ResolveString(-42070120), value);}
	/// <summary>
	/// Base state is cleared before the two cached child references are dropped.
	/// </summary>
	public override void ResetElements(){
		base.ResetElements();
		Inner=null;
		Extra=null;
	}
}

/// <summary>
/// Holds no cached child fields, so every value is read through the base string, name, double, int
/// and bool accessors.
/// </summary>
internal sealed class TextFieldElement : WebAlvetor.IG.Elements.Element{
	public TextFieldElement() : base(){ }
	public TextFieldElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source) : this() {
		if (!Initialize(atom, source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public TextFieldElement(IndirectObject source) : this() {
		if (!Initialize(source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public TextFieldElement(WebAlvetor.IG.Elements.Element other, CreateMode mode = CreateMode.Maximum): this(){
		if (mode == CreateMode.Identifying) {
			base.SetOwnsAtom(true);
		}
		if (mode == CreateMode.AllButIdentifying) {
			base.SetOwnsAtom(false);
		}
		base.AttachDocument(other.GetDocument());
	}
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source){
		return base.Initialize(atom, source) && GetAtom() is DictAtom;
	}
	internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[] {
			ManifestStrings.ResolveString(-42070981),
			ManifestStrings.ResolveString(-42070798),
		});
	}
	/// <summary>
	/// Same base-first rule as the other classes. A null key is never matched locally and ends as
	/// Unknown.
	/// </summary>
	public override ElementFlags GetKeyKind(string key){
		ElementFlags kind = base.GetKeyKind(key);if(kind != ElementFlags.Unknown){return kind;}
		if (key != null) {
			// Single-character keys are checked by their character: C, D, F, O and U map to
			// String, while a key such as "X" stays Unknown. Longer keys are compared against six
			// resolved strings.
			if (key.Length == 1) {
				switch (key[0]) {
				case 'C':
				case 'D':
				case 'F':
				case 'O':
				case 'U':
					kind = ElementFlags.String;
					break;
				}
			}
			else if (key == ManifestStrings.ResolveString(-42024504)
				|| key == ManifestStrings.ResolveString(-42024844)
				|| key == ManifestStrings.ResolveString(-42074090)
				|| key == ManifestStrings.ResolveString(-42071824)
				|| key == ManifestStrings.ResolveString(-42020077)
				|| key == ManifestStrings.ResolveString(-42045466)) {
				kind = ElementFlags.String;
			}
		}
		return kind;
	}
	public override void Accept(ContentVisitor visitor){
		try { if (!visitor.BeginElement(this)){ return; }
		base.Accept(visitor);
		base.SetVisitor(visitor);
		visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
		string label = GetLabel();
		// The label reaches ProcessOperator only when it is non-null and differs from one resolved
		// string; C# string != compares values ordinally.
		if(label != ManifestStrings.ResolveString(-42022137) && label != null) {
			visitor.ProcessOperator(label);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42070981));
		// A missing caption opens a block, and so does a width whose HasValue is false, at its own
		// key.
		if (GetCaption() == null) {
			visitor.BeginBlock();
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
		if (!GetWidth().HasValue) {
			visitor.BeginBlock();
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
		string hint = GetHint();
		// The hint is forwarded unless it is null or equals any of four resolved strings.
		if (hint != ManifestStrings.ResolveString(-42071005) && hint != ManifestStrings.ResolveString(-42070790) && hint != ManifestStrings.ResolveString(-42055027) && hint != ManifestStrings.ResolveString(-42055035) && hint != null) {
			visitor.ProcessOperator(hint);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
		System.Nullable<int> order = GetOrder();
		// With a null order the lifted comparison order < 1 is already false. An order of 0
		// forwards "0" and an order of -3 forwards "-3", while 1 or more is skipped.
		if (order < 1 && order != null) {
			visitor.ProcessOperator(order.ToString());
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42024504));
		GetRequired();
		visitor.BeginKey(ManifestStrings.ResolveString(-42024844));
		GetPrefix();
		visitor.BeginKey(ManifestStrings.ResolveString(-42074090));
		GetSuffix();
		visitor.BeginKey(ManifestStrings.ResolveString(-42071824));
		GetFormat();
		visitor.BeginKey(ManifestStrings.ResolveString(-42020077));
		GetMask();
		visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
		string tooltip = GetTooltip();
		// The tooltip is forwarded unless it is null or matches either of two resolved strings.
		if(tooltip != ManifestStrings.ResolveString(-42045496) && tooltip != ManifestStrings.ResolveString(-42071027) && tooltip != null) {
			visitor.ProcessOperator(tooltip);
		}
		}
		catch (System.Exception error){ visitor.ReportError(this, error); }
		finally {
			base.SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string GetLabel() {return base.GetStringValue(ManifestStrings.ResolveString(-42045466));}
	public void SetLabel(string value) {base.SetStringValue(ManifestStrings.ResolveString(-42045466), value);}
	/// <summary>
	/// Caption, prefix, suffix, format and mask go through the name accessors, while label, hint
	/// and tooltip use the string accessors, so a value stored under one kind is read by that
	/// accessor only.
	/// </summary>
	public string GetCaption() {return base.GetNameValue(ManifestStrings.ResolveString(-42070981));}
	public void SetCaption(string value) {base.SetNameValue(ManifestStrings.ResolveString(-42070981), value);}
	/// <summary>
	/// Width is a nullable double and order a nullable int; Accept relies on HasValue and on lifted
	/// comparison respectively.
	/// </summary>
	public System.Nullable<double> GetWidth() {return base.GetDoubleValue(ManifestStrings.ResolveString(-42070798));}
	public void SetWidth(System.Nullable<double> value) {base.SetDoubleValue(ManifestStrings.ResolveString(-42070798), value);}
	public string GetHint() {return base.GetStringValue(ManifestStrings.ResolveString(-42070790));}
	public void SetHint(string value) {base.SetStringValue(ManifestStrings.ResolveString(-42070790), value);}
	public System.Nullable<int> GetOrder() {return base.GetIntValue(ManifestStrings.ResolveString(-42071005));}
	public void SetOrder(System.Nullable<int> value) {base.SetIntValue(ManifestStrings.ResolveString(-42071005), value);}
	public System.Nullable<bool> GetRequired() {return base.GetBoolValue(ManifestStrings.ResolveString(-42024504));}
	public void SetRequired(System.Nullable<bool> value) {base.SetBoolValue(ManifestStrings.ResolveString(-42024504), value);}
	public string GetPrefix() {return base.GetNameValue(ManifestStrings.ResolveString(-42024844));}
	public void SetPrefix(string value) {base.SetNameValue(ManifestStrings.ResolveString(-42024844), value);}
	public string GetSuffix() {return base.GetNameValue(ManifestStrings.ResolveString(-42074090));}
	public void SetSuffix(string value) {base.SetNameValue(ManifestStrings.ResolveString(-42074090), value);}
	public string GetFormat() {return base.GetNameValue(ManifestStrings.ResolveString(-42071824));}
	public void SetFormat(string value) {base.SetNameValue(ManifestStrings.ResolveString(-42071824), value);}
	public string GetMask() {return base.GetNameValue(ManifestStrings.ResolveString(-42020077));}
	public void SetMask(string value) {base.SetNameValue(ManifestStrings.ResolveString(-42020077), value);}
	public string GetTooltip() {return base.GetStringValue(ManifestStrings.ResolveString(-42070639));}
	public void SetTooltip(string value) {base.SetStringValue(ManifestStrings.ResolveString(-42070639), value);}
	/// <summary>
	/// Nothing is cached at this level, so only the base reset runs.
	/// </summary>
	public override void ResetElements(){
		base.ResetElements();
	}
}

/// <summary>
/// Mutable value type: assigning or passing it copies both coordinates, so changing a copy leaves
/// the original untouched.
/// </summary>
internal struct GridPosition{
	public int X;
	public int Y;
	public GridPosition(int x, int y) {
		X=x;
		Y=y;
	}
}

internal sealed partial class LinkedElement : DataElement3{
	/// <summary>
	/// Cached target child, hidden from the debugger; ResetElements clears it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Target;
	/// <summary>
	/// Cached graphic child, hidden from the debugger; ResetElements clears it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GraphicElement Reference;
	/// <summary>
	/// This class does not override Initialize, so the two throwing constructors rely solely on
	/// whatever DataElement3 checks.
	/// </summary>
	public LinkedElement() : base(){ }
	public LinkedElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source) : this() {
		if (!Initialize(atom, source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public LinkedElement(IndirectObject source) : this() {
		if (!Initialize(source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public LinkedElement(WebAlvetor.IG.Elements.Element other, CreateMode mode = CreateMode.Maximum): this(){
		if (mode == CreateMode.Identifying) {
			base.SetOwnsAtom(true);
		}
		if (mode == CreateMode.AllButIdentifying) {
			base.SetOwnsAtom(false);
		}
		base.AttachDocument(other.GetDocument());
	}
	/// <summary>
	/// Appends three keys after those of DataElement3.
	/// </summary>
	internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[] {
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42009233),
			ManifestStrings.ResolveString(-42009327),
		});
	}
	/// <summary>
	/// Four local keys all map to String, tested only after the base has returned Unknown.
	/// </summary>
	public override ElementFlags GetKeyKind(string key){
		ElementFlags kind = base.GetKeyKind(key);if(kind != ElementFlags.Unknown){return kind;}
		if (key == ManifestStrings.ResolveString(-42070989)) {
			kind = ElementFlags.String;
		}
		else if (key == ManifestStrings.ResolveString(-42009233)) {
			kind = ElementFlags.String;
		}
		else if (key == ManifestStrings.ResolveString(-42009327)) {
			kind = ElementFlags.String;
		}
		else if (key == ManifestStrings.ResolveString(-42009174)) {
			kind = ElementFlags.String;
		}
		return kind;
	}
	public override void Accept(ContentVisitor visitor){
		try { if (!visitor.BeginElement(this)){ return; }
		base.Accept(visitor);
		base.SetVisitor(visitor);
		visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
		string label = this.GetLabel();
		// A null label opens a block and is excluded from ProcessOperator. A label equal to the
		// resolved string triggers neither call, and any other value is forwarded.
		if (label == null) {
			visitor.BeginBlock();
		}
		if (label != ManifestStrings.ResolveString(-42009184) && label != null) {
			visitor.ProcessOperator(label);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42009233));
		WebAlvetor.IG.Elements.Element target = this.GetTarget();
		if (target != null) {
			StringAtom text = target.GetAtom() as StringAtom;
			if (text != null) {
				_ = text.Text;
			}
		}
		// The target child accepts the same visitor, so its Begin/End calls nest inside this
		// element's.
		if (target != null) {
			target.Accept(visitor);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42009327));
		GraphicElement graphic = this.GetGraphic();
		// A missing graphic opens a block; a present one accepts the visitor instead, so exactly
		// one of the two happens.
		if (graphic == null) {
			visitor.BeginBlock();
		}
		if (graphic != null) {
			graphic.Accept(visitor);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42009174));
		this.GetCode();
		}
		catch (System.Exception error){ visitor.ReportError(this, error); }
		finally {
			base.SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	/// <summary>
	/// Code is read through the name accessor, not the string accessor.
	/// </summary>
	public string GetCode() {return base.GetNameValue(ManifestStrings.ResolveString(-42009174));}
	public void SetCode(string value) {base.SetNameValue(ManifestStrings.ResolveString(-42009174), value);}
	/// <summary>
	/// Clears base state, then both cached children, Target and Reference.
	/// </summary>
	public override void ResetElements(){
		base.ResetElements();
		Target=null;
		Reference=null;
	}
	/// <summary>
	/// The nested field is static, so one slot is shared by every LinkedElement in the process
	/// rather than held per instance.
	/// </summary>
	private static class SharedState {
		public static WebAlvetor.IG.Elements.Element.ElementFactory Shared;
	}
}

internal sealed partial class CollectionElement2 : WebAlvetor.IG.Elements.Element{
	/// <summary>
	/// Cached header child; ResetElements clears it, together with the four other cached fields.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Header;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Footer;
	/// <summary>
	/// Cached list of IndexedListElement children. During Accept its own visitor is set only while
	/// the list is walked.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<IndexedListElement> Items;
	/// <summary>
	/// Cached atomic string arrays; Accept sets their visitor while each one is read.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Tags;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Keys;
	/// <summary>
	/// Unlike the other classes, CollectKeys is not overridden here, so the collected key list is
	/// exactly the base one.
	/// </summary>
	public CollectionElement2() : base(){ }
	public CollectionElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source) : this() {
		if (!Initialize(atom, source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public CollectionElement2(IndirectObject source) : this() {
		if (!Initialize(source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public CollectionElement2(WebAlvetor.IG.Elements.Element other, CreateMode mode = CreateMode.Maximum): this(){
		if (mode == CreateMode.Identifying) {
			base.SetOwnsAtom(true);
		}
		if (mode == CreateMode.AllButIdentifying) {
			base.SetOwnsAtom(false);
		}
		base.AttachDocument(other.GetDocument());
	}
	/// <summary>
	/// Rejects any atom that is not a DictAtom, after the base initialization has succeeded.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source){
		return base.Initialize(atom, source) && GetAtom() is DictAtom;
	}
	public override ElementFlags GetKeyKind(string key){
		ElementFlags kind = base.GetKeyKind(key);if(kind != ElementFlags.Unknown){return kind;}
		if (key != null) {
			// Ten single letters, A, C, D, L, O, P, R, S, V and Z, map to String, plus one longer
			// key; for example "Q" or a null key stays Unknown.
			if (key.Length == 1) {
				switch (key[0]) {
				case 'A':
				case 'C':
				case 'D':
				case 'L':
				case 'O':
				case 'P':
				case 'R':
				case 'S':
				case 'V':
				case 'Z':
					kind = ElementFlags.String;
					break;
				}
			}
			else if (key == ManifestStrings.ResolveString(-42045466)) {
				kind = ElementFlags.String;
			}
		}
		return kind;
	}
	public override void Accept(ContentVisitor visitor){
		// Declining this element still triggers the finally block, so EndElement is always paired
		// with BeginElement.
		try { if (!visitor.BeginElement(this)){ return; }
		base.Accept(visitor);
		base.SetVisitor(visitor);
		visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
		string name = GetName17();
		// The name is forwarded unless it is null or equals one resolved string.
		if(name != ManifestStrings.ResolveString(-42022536) && name != null) {
			visitor.ProcessOperator(name);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
		GetEnabled();
		visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
		GetVisible();
		visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
		GetLocked();
		visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
		GetPrintable();
		visitor.BeginKey(ManifestStrings.ResolveString(-42055027));
		GetCount();
		visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
		// Header and footer are each visited only when present, with no block opened for a missing
		// one.
		WebAlvetor.IG.Elements.Element header = this.GetHeader();
		if (header != null) {
			header.Accept(visitor);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42018342));
		WebAlvetor.IG.Elements.Element footer = this.GetFooter();
		if (footer != null) {
			footer.Accept(visitor);
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
		WebAlvetor.IG.Elements.ArrayElement<IndexedListElement> items = this.GetItems();
		if (items != null) {
			// The count is taken once before the loop, and null entries are skipped. For three
			// items where index 1 is null, only items 0 and 2 accept the visitor.
			int count = items.Count;
			try {
				// The visitor is set on the Items field while iteration runs over the list
				// returned by GetItems. The inner finally resets it even if an item throws, before
				// the outer catch reports the error.
				this.Items.SetVisitor(this.GetVisitor());
				for (int i = 0; i < count; i++) {
					IndexedListElement item = items[i];
					if (item != null) {
						item.Accept(visitor);
					}
				}
			}
			finally {
				this.Items.SetVisitor(null);
			}
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
		System.Collections.Generic.IList<string> tags = this.GetTags();
		if (tags != null) {
			int count2 = tags.Count;
			// The try/finally pairs Tags.SetVisitor with its reset, as for Items.
			try {
				this.Tags.SetVisitor(this.GetVisitor());
				for (int j = 0; j < count2; j++) {
					_ = tags[j];
				}
			}
			finally {
				this.Tags.SetVisitor(null);
			}
		}
		visitor.BeginKey(ManifestStrings.ResolveString(-42054987));
		System.Collections.Generic.IList<string> keys = this.GetKeys();
		if (keys != null) {
			int count3 = keys.Count;
			// The Keys array follows the same set-then-reset pattern as Tags.
			try {
				this.Keys.SetVisitor(this.GetVisitor());
				for (int k = 0; k < count3; k++) {
					_ = keys[k];
				}
			}
			finally {
				this.Keys.SetVisitor(null);
			}
		}
		}
		catch (System.Exception error){ visitor.ReportError(this, error); }
		finally {
			base.SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public string GetName17() {return base.GetStringValue(ManifestStrings.ResolveString(-42045466));}
	public void SetName(string value) {base.SetStringValue(ManifestStrings.ResolveString(-42045466), value);}
	public System.Nullable<bool> GetEnabled() {return base.GetBoolValue(ManifestStrings.ResolveString(-42067397));}
	public void SetEnabled(System.Nullable<bool> value) {base.SetBoolValue(ManifestStrings.ResolveString(-42067397), value);}
	public System.Nullable<bool> GetVisible() {return base.GetBoolValue(ManifestStrings.ResolveString(-42070798));}
	public void SetVisible(System.Nullable<bool> value) {base.SetBoolValue(ManifestStrings.ResolveString(-42070798), value);}
	public System.Nullable<bool> GetLocked() {return base.GetBoolValue(ManifestStrings.ResolveString(-42070639));}
	public void SetLocked(System.Nullable<bool> value) {base.SetBoolValue(ManifestStrings.ResolveString(-42070639), value);}
	public System.Nullable<bool> GetPrintable() {return base.GetBoolValue(ManifestStrings.ResolveString(-42045496));}
	public void SetPrintable(System.Nullable<bool> value) {base.SetBoolValue(ManifestStrings.ResolveString(-42045496), value);}
	/// <summary>
	/// Count is a nullable int read through the base int accessor.
	/// </summary>
	public System.Nullable<int> GetCount() {return base.GetIntValue(ManifestStrings.ResolveString(-42055027));}
	public void SetCount(System.Nullable<int> value) {base.SetIntValue(ManifestStrings.ResolveString(-42055027), value);}
	/// <summary>
	/// Base state is cleared first, then all five cached child references.
	/// </summary>
	public override void ResetElements(){
		base.ResetElements();
		Header=null;
		Footer=null;
		Items=null;
		Tags=null;
		Keys=null;
	}
}
