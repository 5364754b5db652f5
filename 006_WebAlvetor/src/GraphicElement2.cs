internal sealed partial class GraphicElement2 : WebAlvetor.IG.Elements.Element {
	/// <summary>
	/// A plain in-memory flag that stays false until SetIsEnabled(true). It is held in this object
	/// rather than written through the value setters, and Accept reads it when it decides whether
	/// missing bounds, width and edge values open a block.
	/// </summary>
	private bool isEnabled;
	/// <summary>
	/// Each child field carries DebuggerBrowsable(Never), so debugger variable windows do not list
	/// it; ResetElements sets all seven back to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement Bounds;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FrameElement Header;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FrameElement Footer;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FrameElement Body;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Source;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Link;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TypedArrayElement Values;
	/// <summary>
	/// The parameterless constructor marks the element as owning its atom. Every other constructor
	/// chains here first, so this is the ownership in force before any mode or Initialize call.
	/// </summary>
	public GraphicElement2(
	) {
		SetOwnsAtom(true);
	}
	public GraphicElement2(
		WebAlvetor.IG.Atoms.Atom atom
		,
		IndirectObject obj
	) : 
	this(
	) {
		// Initialize returns false instead of throwing when the pair is rejected, including when
		// the atom is not a DictAtom (see the override below). The constructor turns that false
		// into an ArgumentException.
		if (!Initialize(atom, obj)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public GraphicElement2(
		IndirectObject obj
	) : 
	this(
	) {
		// Same pattern for the single-argument Initialize overload; this class overrides only the
		// two-argument overload.
		if (!Initialize(obj)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public GraphicElement2(
		WebAlvetor.IG.Elements.Element source
		,
		CreateMode mode = CreateMode.Default
	) : 
	this(
	) {
		// CreateMode.Default leaves the ownership set by the parameterless constructor, which is
		// owning. Owned sets it to true again, and Shared switches it to false.
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared) {
			SetOwnsAtom(false);
		}
		// Only the source's document is taken from source, not its atom. A null source throws
		// NullReferenceException at GetDocument.
		AttachDocument(source.GetDocument());
	}
	public override bool Initialize(
		WebAlvetor.IG.Atoms.Atom atom
		,
		IndirectObject obj
	) {
		// The base check runs first; if it fails, && short-circuits and GetAtom is not consulted.
		// A successful base initialization with a non-dictionary atom still returns false.
		return base.Initialize(atom, obj) && GetAtom() is DictAtom;
	}
	internal override void CollectKeys(
		System.Collections.Generic.List<System.String> keys
	) {
		// Base keys come first, then this class appends nine. These nine are exactly the keys
		// whose absence in Accept can call BeginBlock, and they are a subset of the eighteen keys
		// that GetKeyKind classifies as Basic.
		base.CollectKeys(keys);
		keys.AddRange(new System.String[] {
			ManifestStrings.ResolveString(-42045466),
			ManifestStrings.ResolveString(-42024817),
			ManifestStrings.ResolveString(-42024802),
			ManifestStrings.ResolveString(-42024726),
			ManifestStrings.ResolveString(-42024731),
			ManifestStrings.ResolveString(-42065447),
			ManifestStrings.ResolveString(-42024757),
			ManifestStrings.ResolveString(-42024763),
			ManifestStrings.ResolveString(-42024747)
		});
	}
	public override ElementFlags GetKeyKind(
		System.String key
	) {
		// A non-zero answer from the base class wins, so the checks below classify only keys the
		// base does not know. A key that matches none of the branches returns the base's value,
		// which is 0 at that point.
		var kind = base.GetKeyKind(key);
		if (kind != 0) {
			return kind;
		}
		// Keys are compared with string ==, so matching is ordinal and case-sensitive. For
		// example, a key that differs only in letter case falls through every branch and returns
		// 0.
		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42024817)
			|| key == ManifestStrings.ResolveString(-42024802)
			|| key == ManifestStrings.ResolveString(-42024726)
			|| key == ManifestStrings.ResolveString(-42024731)
			|| key == ManifestStrings.ResolveString(-42065447)
			|| key == ManifestStrings.ResolveString(-42024757)
			|| key == ManifestStrings.ResolveString(-42024529)
			|| key == ManifestStrings.ResolveString(-42024763)
			|| key == ManifestStrings.ResolveString(-42024519)
			|| key == ManifestStrings.ResolveString(-42024747)
			|| key == ManifestStrings.ResolveString(-42024634)
			|| key == ManifestStrings.ResolveString(-42024671)
			|| key == ManifestStrings.ResolveString(-42024656)
			|| key == ManifestStrings.ResolveString(-42024475)
			|| key == ManifestStrings.ResolveString(-42024701)
			|| key == ManifestStrings.ResolveString(-42009552)
			|| key == ManifestStrings.ResolveString(-42024504)) {
			kind = ElementFlags.Basic;
		}
		else if (key == ManifestStrings.ResolveString(-42024686)
			|| key == ManifestStrings.ResolveString(-42024592)
			|| key == ManifestStrings.ResolveString(-42024605)
			|| key == ManifestStrings.ResolveString(-42070916)) {
			kind = ElementFlags.Inheritable;
		}
		else if (key == ManifestStrings.ResolveString(-42024571)) {
			kind = ElementFlags.Extended;
		}
		else if (key == ManifestStrings.ResolveString(-42024555)) {
			kind = ElementFlags.Advanced;
		}
		else if (key == ManifestStrings.ResolveString(-42024565)) {
			// Two keys get Deprecated combined with another flag through bitwise OR, so a test for
			// either flag alone with & finds it set.
			kind = ElementFlags.Deprecated | ElementFlags.Extended;
		}
		else if (key == ManifestStrings.ResolveString(-42024622)) {
			kind = ElementFlags.Deprecated | ElementFlags.Basic;
		}
		return kind;
	}
	internal bool GetIsEnabled(
	) {
		return isEnabled;
	}
	internal void SetIsEnabled(
		bool value
	) {
		isEnabled = value;
	}
	public override void Accept(
		ContentVisitor visitor
	) {
		// The try wraps the whole walk. Any exception from a getter or a child's Accept goes to
		// ReportError and is not rethrown, and the keys after the failing one are not visited.
		try {
			// Returning here still runs the finally block, so the visitor is cleared and
			// EndElement is called even though nothing else was visited.
			if (!visitor.BeginElement(this)) {
				return;
			}
			// base.Accept runs before SetVisitor is called here, so the base keys are walked
			// before this element records the visitor.
			base.Accept(visitor);
			SetVisitor(visitor);
			// Every key is announced with BeginKey in a fixed order, whether or not a value is
			// present for it.
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			{
				var title = GetTitle();
				// A missing title opens a block. A present title is passed to ProcessOperator
				// unless it equals one particular resolved string, which is skipped.
				if (title == null) {
					visitor.BeginBlock();
				}
				// The inner null test keeps ProcessOperator from receiving null after a missing
				// title has already opened a block.
				if (!(title == ManifestStrings.ResolveString(-42073340))) {
					if (title != null) {
						visitor.ProcessOperator(title);
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024817));
			if (GetSubtitle() == null) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024686));
			GetLocale();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024592));
			{
				var description = GetDescription();
				// The description is compared with nine resolved strings. Any of them, or null,
				// produces no visitor call, and any other text goes to ProcessOperator. Unlike the
				// title and subtitle, a missing description opens no block.
				var isKnown = description == ManifestStrings.ResolveString(-42023382)
					|| description == ManifestStrings.ResolveString(-42024511)
					|| description == ManifestStrings.ResolveString(-42023405)
					|| description == ManifestStrings.ResolveString(-42023409)
					|| description == ManifestStrings.ResolveString(-42023321)
					|| description == ManifestStrings.ResolveString(-42023361)
					|| description == ManifestStrings.ResolveString(-42046178)
					|| description == ManifestStrings.ResolveString(-42023349)
					|| description == ManifestStrings.ResolveString(-42023330);
				if (!isKnown && description != null) {
					visitor.ProcessOperator(description);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024605));
			GetPriority();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024802));
			// Only an absent order value (HasValue false) opens a block; zero or negative numbers
			// count as present.
			if (!GetOrder().HasValue) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024726));
			{
				var bounds = GetBounds();
				// Bounds, minimum width, maximum width, top and bottom are required only while
				// the entry is disabled; once SetIsEnabled(true) is called, their absence opens
				// no block.
				if (bounds == null && !GetIsEnabled()) {
					visitor.BeginBlock();
				}
				// A non-null bounds element visits itself with the same visitor, so its own
				// BeginElement/EndElement pair nests inside this element's pair.
				if (bounds != null) {
					bounds.Accept(visitor);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024731));
			// Opacity is checked regardless of the enabled flag. For example, with
			// SetIsEnabled(true) and no opacity this still calls BeginBlock, while a missing top
			// value does not.
			if (!GetOpacity().HasValue) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42065447));
			if (!GetMinWidth().HasValue && !GetIsEnabled()) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024757));
			if (!GetMaxWidth().HasValue && !GetIsEnabled()) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024529));
			GetLeft();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024763));
			if (!GetTop().HasValue && !GetIsEnabled()) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024519));
			GetRight();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024747));
			if (!GetBottom().HasValue && !GetIsEnabled()) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024634));
			GetMargin();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024671));
			GetPadding();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024656));
			GetSpacing();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024475));
			GetScale();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024701));
			{
				var header = GetHeader();
				if (header != null) {
					// Before a child frame that has no reference is visited, the block is closed
					// with EndBlock on the current visitor; a child that has a reference is
					// visited without it. The footer, body and values entries below repeat this
					// rule.
					if (header.GetReference() == null && GetVisitor() != null) {
						GetVisitor().EndBlock();
					}
					// The child is visited whether or not EndBlock was called; only the null check
					// can skip it.
					header.Accept(visitor);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024571));
			{
				var footer = GetFooter();
				if (footer != null) {
					if (footer.GetReference() == null && GetVisitor() != null) {
						GetVisitor().EndBlock();
					}
					footer.Accept(visitor);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024555));
			{
				var body = GetBody();
				if (body != null) {
					if (body.GetReference() == null && GetVisitor() != null) {
						GetVisitor().EndBlock();
					}
					body.Accept(visitor);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024565));
			GetNote();
			visitor.BeginKey(ManifestStrings.ResolveString(-42009552));
			{
				// Source and link are visited directly, with no reference check and no EndBlock.
				var source = GetSource();
				if (source != null) {
					source.Accept(visitor);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070916));
			GetIdentifier();
			visitor.BeginKey(ManifestStrings.ResolveString(-42024504));
			{
				var link = GetLink();
				if (link != null) {
					link.Accept(visitor);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024622));
			{
				var values = GetValues();
				if (values != null) {
					if (values.GetReference() == null && GetVisitor() != null) {
						GetVisitor().EndBlock();
					}
					values.Accept(visitor);
				}
			}
		}
		catch (System.Exception ex) {
			// The error is reported against this element, even when a child element threw it.
			visitor.ReportError(this, ex);
		}
		finally {
			// This clearing runs on every exit path, so no visitor stays attached after Accept,
			// whether it ended normally, by exception or by a declined BeginElement.
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public System.String GetTitle(
	) {
		// Title, subtitle, description and identifier go through the string accessors, while
		// locale and note go through the name accessors, so these keys are read and written as
		// different value kinds.
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}
	public void SetTitle(
		System.String value
	) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}
	public System.String GetSubtitle(
	) {
		return GetStringValue(ManifestStrings.ResolveString(-42024817));
	}
	public void SetSubtitle(
		System.String value
	) {
		SetStringValue(ManifestStrings.ResolveString(-42024817), value);
	}
	public System.String GetLocale(
	) {
		return GetNameValue(ManifestStrings.ResolveString(-42024686));
	}
	public void SetLocale(
		System.String value
	) {
		SetNameValue(ManifestStrings.ResolveString(-42024686), value);
	}
	public System.String GetDescription(
	) {
		return GetStringValue(ManifestStrings.ResolveString(-42024592));
	}
	public void SetDescription(
		System.String value
	) {
		SetStringValue(ManifestStrings.ResolveString(-42024592), value);
	}
	/// <summary>
	/// Priority and order are nullable Int32 values; Accept tests HasValue only for order.
	/// </summary>
	public System.Nullable<System.Int32> GetPriority(
	) {
		return GetIntValue(ManifestStrings.ResolveString(-42024605));
	}
	public void SetPriority(
		System.Nullable<System.Int32> value
	) {
		SetIntValue(ManifestStrings.ResolveString(-42024605), value);
	}
	public System.Nullable<System.Int32> GetOrder(
	) {
		return GetIntValue(ManifestStrings.ResolveString(-42024802));
	}
	public void SetOrder(
		System.Nullable<System.Int32> value
	) {
		SetIntValue(ManifestStrings.ResolveString(-42024802), value);
	}
	/// <summary>
	/// Opacity, the widths, the four edges, margin, padding, spacing and scale all share the
	/// nullable Double accessors. Accept checks at most whether a value is present, never its
	/// numeric range.
	/// </summary>
	public System.Nullable<System.Double> GetOpacity(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024731));
	}
	public void SetOpacity(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024731), value);
	}
	public System.Nullable<System.Double> GetMinWidth(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42065447));
	}
	public void SetMinWidth(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42065447), value);
	}
	public System.Nullable<System.Double> GetMaxWidth(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024757));
	}
	public void SetMaxWidth(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024757), value);
	}
	public System.Nullable<System.Double> GetLeft(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024529));
	}
	public void SetLeft(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024529), value);
	}
	public System.Nullable<System.Double> GetTop(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024763));
	}
	public void SetTop(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024763), value);
	}
	public System.Nullable<System.Double> GetRight(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024519));
	}
	public void SetRight(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024519), value);
	}
	public System.Nullable<System.Double> GetBottom(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024747));
	}
	public void SetBottom(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024747), value);
	}
	public System.Nullable<System.Double> GetMargin(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024634));
	}
	public void SetMargin(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024634), value);
	}
	public System.Nullable<System.Double> GetPadding(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024671));
	}
	public void SetPadding(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024671), value);
	}
	public System.Nullable<System.Double> GetSpacing(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024656));
	}
	public void SetSpacing(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024656), value);
	}
	public System.Nullable<System.Double> GetScale(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42024475));
	}
	public void SetScale(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42024475), value);
	}
	public System.String GetNote(
	) {
		return GetNameValue(ManifestStrings.ResolveString(-42024565));
	}
	public void SetNote(
		System.String value
	) {
		SetNameValue(ManifestStrings.ResolveString(-42024565), value);
	}
	/// <summary>
	/// The identifier is stored under one of the four keys that GetKeyKind marks Inheritable.
	/// </summary>
	public System.String GetIdentifier(
	) {
		return GetStringValue(ManifestStrings.ResolveString(-42070916));
	}
	public void SetIdentifier(
		System.String value
	) {
		SetStringValue(ManifestStrings.ResolveString(-42070916), value);
	}
	public override void ResetElements(
	) {
		// The base reset runs first, then all seven child fields are cleared.
		base.ResetElements();
		Bounds = null;
		Header = null;
		Footer = null;
		Body = null;
		Source = null;
		Link = null;
		Values = null;
	}
}
internal sealed partial class GradientElement2 : MetadataElement {
	/// <summary>
	/// Samples, vector and color are double arrays and range is an integer array. Accept attaches
	/// the current visitor to each of these fields while reading the matching array and detaches it
	/// in a finally block.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<System.Double> Samples;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<System.Double> Vector;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<System.Int32> Range;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<System.Double> Color;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TextElement6 Extension;
	/// <summary>
	/// Unlike the other two element classes here, this parameterless constructor sets no ownership,
	/// so CreateMode.Default keeps whatever the base class starts with.
	/// </summary>
	public GradientElement2(
	) {
	}
	public GradientElement2(
		WebAlvetor.IG.Atoms.Atom atom
		,
		IndirectObject obj
	) : 
	this(
	) {
		// This class adds no Initialize override, so it adds no atom-kind check beyond the base
		// class's.
		if (!Initialize(atom, obj)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public GradientElement2(
		IndirectObject obj
	) : 
	this(
	) {
		if (!Initialize(obj)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public GradientElement2(
		WebAlvetor.IG.Elements.Element source
		,
		CreateMode mode = CreateMode.Default
	) : 
	this(
	) {
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared) {
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}
	internal override void CollectKeys(
		System.Collections.Generic.List<System.String> keys
	) {
		// Adds three keys to the base list: the ones under which Accept opens a block when the
		// caption, samples or vector is missing.
		base.CollectKeys(keys);
		keys.AddRange(new System.String[] {
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42009505),
			ManifestStrings.ResolveString(-42070712)
		});
	}
	public override ElementFlags GetKeyKind(
		System.String key
	) {
		var kind = base.GetKeyKind(key);
		if (kind != 0) {
			return kind;
		}
		// The literals "C" and "S" are compared alongside the resolved strings. All ten keys map
		// to Custom, and any other key returns 0.
		if (key == "C"
			|| key == "S"
			|| key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42070989)
			|| key == ManifestStrings.ResolveString(-42009505)
			|| key == ManifestStrings.ResolveString(-42009471)
			|| key == ManifestStrings.ResolveString(-42070712)
			|| key == ManifestStrings.ResolveString(-42009566)
			|| key == ManifestStrings.ResolveString(-42009449)
			|| key == ManifestStrings.ResolveString(-42009364)) {
			kind = ElementFlags.Custom;
		}
		return kind;
	}
	public override void Accept(
		ContentVisitor visitor
	) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			// This key is the same resolved key GraphicElement2 uses for its title, but here a
			// missing label opens no block.
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			{
				var label = GetLabel();
				if (!(label == ManifestStrings.ResolveString(-42009358))) {
					if (label != null) {
						visitor.ProcessOperator(label);
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			{
				var caption = GetCaption();
				// A missing caption opens a block. A caption equal to one resolved string is
				// skipped, and any other text goes to ProcessOperator.
				if (caption == null) {
					visitor.BeginBlock();
				}
				if (!(caption == ManifestStrings.ResolveString(-42009209))) {
					if (caption != null) {
						visitor.ProcessOperator(caption);
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009505));
			{
				var samples = GetSamples();
				if (samples == null) {
					visitor.BeginBlock();
				}
				if (samples != null) {
					// The count is read once. Each entry is then read by index while the Samples
					// field has the current visitor attached, and the finally block detaches it
					// even if a read throws.
					var count = samples.Count;
					try {
						Samples.SetVisitor(GetVisitor());
						for (var i = 0; i < count; i++) {
							_ = samples[i];
						}
					}
					finally {
						Samples.SetVisitor(null);
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009471));
			GetLabel4();
			visitor.BeginKey(ManifestStrings.ResolveString(-42070712));
			{
				var vector = GetVector();
				if (vector == null) {
					visitor.BeginBlock();
				}
				if (vector != null) {
					var count = vector.Count;
					// A vector must have three entries. Otherwise SetSize receives the expected
					// count first and the actual count second: four entries give SetSize(3, 4),
					// and the loop still reads all four.
					if (count != 3) {
						visitor.SetSize(3, count);
					}
					try {
						Vector.SetVisitor(GetVisitor());
						for (var i = 0; i < count; i++) {
							_ = vector[i];
						}
					}
					finally {
						Vector.SetVisitor(null);
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009566));
			{
				var range = GetRange();
				if (range != null) {
					var count = range.Count;
					// Range expects two entries, but unlike samples and vector, a missing range
					// opens no block.
					if (count != 2) {
						visitor.SetSize(2, count);
					}
					try {
						Range.SetVisitor(GetVisitor());
						for (var i = 0; i < count; i++) {
							_ = range[i];
						}
					}
					finally {
						Range.SetVisitor(null);
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009449));
			GetWeight();
			visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
			{
				var color = GetColor();
				if (color != null) {
					var count = color.Count;
					// Color is checked for three entries, and then each component is checked
					// against the range 0 to 1.
					if (count != 3) {
						visitor.SetSize(3, count);
					}
					try {
						Color.SetVisitor(GetVisitor());
						for (var i = 0; i < count; i++) {
							var component = color[i];
							// Components below 0 or above 1 are passed to ProcessOperator as text.
							// For example, 1.5 yields "1.5", or "1,5" under a culture that uses a
							// decimal comma, while exactly 0 and exactly 1 pass. NaN fails both
							// comparisons and is not reported.
							if (component < 0d) {
								visitor.ProcessOperator(component.ToString());
							}
							if (component > 1d) {
								visitor.ProcessOperator(component.ToString());
							}
						}
					}
					finally {
						Color.SetVisitor(null);
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42009364));
			GetUnit();
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			{
				var extension = GetExtension();
				if (extension != null) {
					// Same rule as the frame children of GraphicElement2: only an extension
					// without a reference closes the block before it is visited.
					if (extension.GetReference() == null && GetVisitor() != null) {
						GetVisitor().EndBlock();
					}
					extension.Accept(visitor);
				}
			}
		}
		catch (System.Exception ex) {
			visitor.ReportError(this, ex);
		}
		finally {
			// As in GraphicElement2, the visitor is cleared and EndElement is called on every exit
			// path.
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	public System.String GetLabel4(
	) {
		return GetNameValue(ManifestStrings.ResolveString(-42009471));
	}
	public void SetLabel4(
		System.String value
	) {
		SetNameValue(ManifestStrings.ResolveString(-42009471), value);
	}
	public System.Nullable<System.Double> GetWeight(
	) {
		return GetDoubleValue(ManifestStrings.ResolveString(-42009449));
	}
	public void SetWeight(
		System.Nullable<System.Double> value
	) {
		SetDoubleValue(ManifestStrings.ResolveString(-42009449), value);
	}
	public System.String GetUnit(
	) {
		return GetNameValue(ManifestStrings.ResolveString(-42009364));
	}
	public void SetUnit(
		System.String value
	) {
		SetNameValue(ManifestStrings.ResolveString(-42009364), value);
	}
	public override void ResetElements(
	) {
		// The base reset runs first, then the four array fields and the extension field are
		// cleared.
		base.ResetElements();
		Samples = null;
		Vector = null;
		Range = null;
		Color = null;
		Extension = null;
	}
}
/// <summary>
/// A single-key element: its only classified key is reported as Basic, and Accept passes the stored
/// name to ProcessOperator unless it is null or equals one resolved string.
/// </summary>
internal sealed class NoteElement : WebAlvetor.IG.Elements.Element {
	public NoteElement(
	) {
		// SetFixed(true) is called in the parameterless constructor, so every other constructor
		// gets it through chaining. CreateMode can change ownership afterwards, but no constructor
		// here undoes this call.
		SetOwnsAtom(true);
		SetFixed(true);
	}
	public NoteElement(
		WebAlvetor.IG.Atoms.Atom atom
		,
		IndirectObject obj
	) : 
	this(
	) {
		if (!Initialize(atom, obj)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	public NoteElement(
		IndirectObject obj
	) : 
	this(
	) {
		if (!Initialize(obj)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	public NoteElement(
		WebAlvetor.IG.Elements.Element source
		,
		CreateMode mode = CreateMode.Default
	) : 
	this(
	) {
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared) {
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}
	public override bool Initialize(
		WebAlvetor.IG.Atoms.Atom atom
		,
		IndirectObject obj
	) {
		// As in GraphicElement2, a non-dictionary atom makes Initialize return false, and the
		// constructors that call it then throw.
		return base.Initialize(atom, obj) && GetAtom() is DictAtom;
	}
	public override ElementFlags GetKeyKind(
		System.String key
	) {
		var kind = base.GetKeyKind(key);
		if (kind != 0) {
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045466)) {
			kind = ElementFlags.Basic;
		}
		return kind;
	}
	public override void Accept(
		ContentVisitor visitor
	) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			{
				// This key has no presence check, so a missing name opens no block; only text
				// other than one resolved string reaches ProcessOperator.
				var name = GetName26();
				if (!(name == ManifestStrings.ResolveString(-42072625))) {
					if (name != null) {
						visitor.ProcessOperator(name);
					}
				}
			}
		}
		catch (System.Exception ex) {
			visitor.ReportError(this, ex);
		}
		finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}
	/// <summary>
	/// The getter and the setter use the same key despite their different names.
	/// </summary>
	public System.String GetName26(
	) {
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}
	public void SetName(
		System.String value
	) {
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}
	public override void ResetElements(
	) {
		// Only the base reset runs, because this class holds no child fields.
		base.ResetElements();
	}
}
/// <summary>
/// Each new instance gets a fresh random GUID, the local time of construction (DateTime.Now, not
/// UTC) and Revision 1. All three fields are public and can be changed later.
/// </summary>
internal sealed class SessionInfo {
	public System.Guid Identifier = System.Guid.NewGuid();
	public System.DateTime CreatedAt = System.DateTime.Now;
	public System.Int32 Revision = 1;
}
/// <summary>
/// EditorBrowsable(Never) hides the class from IntelliSense listings. Both methods ask the locator
/// about the same product kind.
/// </summary>
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
internal static class VersionInfo {
	public static System.Version GetRuntimeVersion(
	) {
		// Returns whatever version the locator reports; nothing is cached here, so each call
		// queries the locator again.
		return OfficeInstallLocator.GetProductVersion(ProductKind.ImageGlue);
	}
	public static System.Diagnostics.FileVersionInfo GetFileVersionInfo(
	) {
		// VersionInfo is read straight off the install info, so a null result from GetInstallInfo
		// throws NullReferenceException here.
		return OfficeInstallLocator.GetInstallInfo(ProductKind.ImageGlue).VersionInfo;
	}
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct Point2D3 {
	/// <summary>
	/// LayoutKind.Auto on the struct lets the runtime choose the field order, so the struct cannot
	/// be marshalled to native code by layout.
	/// </summary>
	public System.Double X;
	public System.Double Y;
	public Point2D3(
		System.Double x
		,
		System.Double y
	) {
		X = x;
		Y = y;
	}
}
internal sealed class ItemListFactory : ILookup<GridPoint> {
	/// <summary>
	/// Set lazily by GetInstance. The class holds no instance state, so every instance behaves the
	/// same.
	/// </summary>
	private static ItemListFactory instance;
	private ItemListFactory(
	) {
	}
	public static ItemListFactory GetInstance(
	) {
		// The lazy creation takes no lock: two threads can both see null and each create an
		// instance, and the last write is kept. Because the class has no state, both instances
		// give the same results.
		if (instance == null) {
			var created = new ItemListFactory();
			// The full fence keeps the constructor's writes from being moved after the store that
			// publishes the object to the static field.
			System.Threading.Thread.MemoryBarrier();
			instance = created;
		}
		return instance;
	}
	public static ListView2<GridPoint> CreateList(
		System.Collections.Generic.IList<GridPoint> items
	) {
		// Each call builds a new ListView2 over the given list, with the shared instance as its
		// lookup.
		return new ListView2<GridPoint>(GetInstance(), items);
	}
	public GridPoint ItemAt(
		System.Collections.Generic.IList<GridPoint> items
		,
		System.Int32 index
	) {
		// There is no bounds check here; an out-of-range index fails in the list's own indexer,
		// and for List<T> that is ArgumentOutOfRangeException.
		return items[index];
	}
}
