/*
 * Wraps dictionary-backed document elements so their keys can be queried, read, written and walked
 * by a ContentVisitor, and also holds a mutable set of render options and a page-settings adapter
 * over a few public fields. Each element class answers key queries in two steps: it lists its own
 * keys in CollectKeys after the base's, and in GetKeyKind it asks the base first and uses its own
 * table only when the base returns None. Each Accept calls visitor.BeginElement, lets the base
 * visit, and then walks this class's keys in a fixed order, calling BeginKey before each value is
 * read or child element is visited. A thrown exception stops the walk and goes to
 * visitor.ReportError, and the finally block always clears the element's visitor and calls
 * EndElement. ResetElements clears the child element fields each class keeps.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// A ReferenceHolder with no state of its own; its only behaviour is to report the
/// AntiAliasedBitmap paint kind.
/// </summary>
internal sealed class AntiAliasedBitmapSource : ReferenceHolder {
    public AntiAliasedBitmapSource() {
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override PaintKind GetPaintKind() { return PaintKind.AntiAliasedBitmap; }
}
/// <summary>
/// Exposes four public fields through IPageSettings, mapping each interface query to exactly one
/// field; subclasses must supply GetDocument. The interface members are implemented explicitly, so
/// they can only be called through an IPageSettings reference.
/// </summary>
internal abstract class DimensionedElement : IPageSettings, IDocumentHolder {
    public FixedPoint2 StartExtent;
    public FixedPoint2 EndExtent;
    public FixedPoint Gap;
    public GroupFlags Flags;
    [global::System.Runtime.CompilerServices.SpecialName]
    public abstract ElementKind3 GetDocument();
    /// <summary>
    /// Both scale values are converted to double straight from their fixed-point fields, so
    /// StartExtent gives X and EndExtent gives Y.
    /// </summary>
    double IPageSettings.GetScaleX() { return StartExtent.ToDouble(); }
    double IPageSettings.GetScaleY() { return EndExtent.ToDouble(); }
    /// <summary>
    /// Gap is converted to float and then widened to double on return, so the rotation carries
    /// single precision only, unlike the two scale values.
    /// </summary>
    double IPageSettings.GetRotation() { return Gap.ToSingle(); }
    /// <summary>
    /// Page index and landscape both come from Flags, so changing Flags changes both answers at
    /// once.
    /// </summary>
    int IPageSettings.GetPageIndex() { return Flags.GetPassCount(); }
    bool IPageSettings.IsLandscape() { return Flags.IsKnockOut(); }
}
internal sealed partial class RenderOptions {
    /// <summary>
    /// Starts as default(Slot&lt;IndirectObject&gt;) after Reset; the copy constructor hands the
    /// same slot to the copy.
    /// </summary>
    private Slot<IndirectObject> entries;
    /// <summary>
    /// May be null, which Reset sets and the copy constructor checks before cloning.
    /// </summary>
    private AffineMatrix3 overlay;
    /// <summary>
    /// Must be non-null whenever an instance is copied, because the copy constructor clones it
    /// without a null check; Reset always installs a new matrix.
    /// </summary>
    private AffineMatrix3 baseLayer;
    private IdentityBase startOffset;
    private IdentityBase endOffset;
    private double scale;
    private double limit;
    private BlendMode mode;
    private AlignmentKind alignment;
    /// <summary>
    /// Goes through Reset so that a new instance and a reset instance start from the same defaults.
    /// </summary>
    public RenderOptions() {
        Reset();
    }
    /// <summary>
    /// Both matrices are cloned, so later changes to the copy's matrices do not reach the source.
    /// Entries and the two offsets are assigned as they stand, without any Clone call.
    /// </summary>
    public RenderOptions(RenderOptions source) {
        entries = source.entries;
        overlay = (source.overlay == null) ? null : source.overlay.Clone();
        baseLayer = source.baseLayer.Clone();
        startOffset = source.startOffset;
        endOffset = source.endOffset;
        scale = source.scale;
        limit = source.limit;
        mode = source.mode;
        alignment = source.alignment;
    }
    /// <summary>
    /// Restores every field: no overlay, a new base matrix, zero start and end offsets, scale 1,
    /// limit 10, Normal blend mode and no alignment.
    /// </summary>
    public void Reset() {
        entries = default(Slot<IndirectObject>);
        overlay = null;
        baseLayer = new AffineMatrix3();
        startOffset = new DoubleValue(0d);
        endOffset = new DoubleValue(0d);
        scale = 1;
        limit = 10;
        mode = BlendMode.Normal;
        alignment = AlignmentKind.None;
    }
    public Slot<IndirectObject> GetEntries() {
        return entries;
    }
    public void SetEntries(Slot<IndirectObject> value) {
        entries = value;
    }
    public AffineMatrix3 GetOverlay() {
        return overlay;
    }
    /// <summary>
    /// Stores the reference without cloning, so the caller and these options see the same matrix
    /// until a copy is made.
    /// </summary>
    public void SetOverlay(AffineMatrix3 value) {
        overlay = value;
    }
    public AffineMatrix3 GetBaseLayer() {
        return baseLayer;
    }
    /// <summary>
    /// Accepts any value, but the copy constructor needs a non-null base layer.
    /// </summary>
    public void SetBaseLayer(AffineMatrix3 value) {
        baseLayer = value;
    }
    public IdentityBase GetStartOffset() {
        return startOffset;
    }
    public void SetStartOffset(IdentityBase value) {
        startOffset = value;
    }
    public IdentityBase GetEndOffset() {
        return endOffset;
    }
    public void SetEndOffset(IdentityBase value) {
        endOffset = value;
    }
    public double GetScale() {
        return scale;
    }
    public void SetScale(double value) {
        scale = value;
    }
    public double GetLimit() {
        return limit;
    }
    public void SetLimit(double value) {
        limit = value;
    }
    public BlendMode GetMode() {
        return mode;
    }
    public void SetMode(BlendMode value) {
        mode = value;
    }
    public AlignmentKind GetAlignment() {
        return alignment;
    }
    public void SetAlignment(AlignmentKind value) {
        alignment = value;
    }
}
internal partial class CompositeElement5 : global::WebAlvetor.IG.Elements.Element {
    /// <summary>
    /// The child element fields below are hidden from the debugger and are all set back to null by
    /// ResetElements.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected CompositeElement5 LinkedNode;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.ArrayElement<CompositeElement5> ChildItems;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.Element FirstLink;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.Element SecondLink;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ChildGroupElement2 Kind;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.Element ThirdLink;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.ArrayElement<global::WebAlvetor.IG.Elements.Element> ElementItems;

    /// <summary>
    /// A new element owns its atom unless a constructor below changes that.
    /// </summary>
    public CompositeElement5() {
        base.SetOwnsAtom(true);
    }
    /// <summary>
    /// Throws ArgumentException when Initialize rejects the input, including any atom that is not a
    /// DictAtom.
    /// </summary>
    public CompositeElement5(global::WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) : this() {
        if (!Initialize(atom, indirect))
            throw new global::System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public CompositeElement5(IndirectObject indirect) : this() {
        if (!Initialize(indirect)) throw new global::System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    /// <summary>
    /// CreateMode.Default leaves ownership as this() set it, which is owning here; Owned sets it
    /// explicitly and Borrowed clears it. The new element is then attached to the source's
    /// document.
    /// </summary>
    public CompositeElement5(global::WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) base.SetOwnsAtom(true);
        if (mode == CreateMode.Borrowed) base.SetOwnsAtom(false);
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// The &amp;&amp; short-circuits, so the atom type is only checked after the base has accepted
    /// and stored the atom; a non-dictionary atom makes the result false.
    /// </summary>
    public override bool Initialize(global::WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) {
        return base.Initialize(atom, indirect) && (base.GetAtom() is DictAtom);
    }
    /// <summary>
    /// Appends four of the keys that GetKeyKind recognises, after whatever the base lists.
    /// </summary>
    internal override void CollectKeys(global::System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42021653), ManifestStrings.ResolveString(-42010631), ManifestStrings.ResolveString(-42021727), ManifestStrings.ResolveString(-42023983)});
    }
    /// <summary>
    /// Precedence is base first, then the inner attributed element if there is one, then this
    /// class's table; the first non-None answer wins. With both earlier steps returning None, "T",
    /// "V" and "Q" give Known, and a key matching no entry returns None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) return kind;
        var inner = GetInnerElement();
        if (inner != null) {
            kind = inner.GetKeyKind(key);
            if (kind != ElementFlags.None) return kind;
        }
        // ReferenceEquals only skips the character comparison when the same string instance is
        // passed; string.Equals decides every other case.
        if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42021653)) || string.Equals(key, ManifestStrings.ResolveString(-42021653))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42010631)) || string.Equals(key, ManifestStrings.ResolveString(-42010631))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42021727)) || string.Equals(key, ManifestStrings.ResolveString(-42021727))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, "T") || string.Equals(key, "T")) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42073682)) || string.Equals(key, ManifestStrings.ResolveString(-42073682))) {
            kind = ElementFlags.Indirect;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42011809)) || string.Equals(key, ManifestStrings.ResolveString(-42011809))) {
            kind = ElementFlags.Named;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42009384)) || string.Equals(key, ManifestStrings.ResolveString(-42009384))) {
            kind = ElementFlags.Named;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42073031)) || string.Equals(key, ManifestStrings.ResolveString(-42073031))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, "V") || string.Equals(key, "V")) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42011947)) || string.Equals(key, ManifestStrings.ResolveString(-42011947))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42024122)) || string.Equals(key, ManifestStrings.ResolveString(-42024122))) {
            kind = ElementFlags.Optional;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42010781)) || string.Equals(key, ManifestStrings.ResolveString(-42010781))) {
            kind = ElementFlags.Optional;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42023983)) || string.Equals(key, ManifestStrings.ResolveString(-42023983))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, "Q") || string.Equals(key, "Q")) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42024090)) || string.Equals(key, ManifestStrings.ResolveString(-42024090))) {
            kind = ElementFlags.Listed;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42024914)) || string.Equals(key, ManifestStrings.ResolveString(-42024914))) {
            kind = ElementFlags.Known;
        }
        return kind;
    }
    /// <summary>
    /// If BeginElement returns false the method returns early, but the finally block still clears
    /// the visitor and calls EndElement, so visitors must accept EndElement for an element they
    /// refused.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) return;
            // The base walks its own keys before this class sets the element's visitor and walks
            // the keys declared here.
            base.Accept(visitor);
            base.SetVisitor(visitor);
            var inner = GetInnerElement();
            if (inner != null) inner.Accept(visitor);
            // The label is passed on only when it is non-null and is none of the four values
            // tested below; a label equal to any of those four produces no operator.
            visitor.BeginKey(ManifestStrings.ResolveString(-42021653));
            {
                var label = GetLabel();
                if (!string.Equals(label, ManifestStrings.ResolveString(-42021639)) && !string.Equals(label, ManifestStrings.ResolveString(-42021664)) && !string.Equals(label, ManifestStrings.ResolveString(-42021641)) && !string.Equals(label, ManifestStrings.ResolveString(-42022903))) if (label != null) visitor.ProcessOperator(label);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42010631));
            {
                var linked = GetLinkedNode();
                if (linked != null) linked.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42021727));
            {
                // Null entries are skipped. The array's visitor is set for the loop only and
                // cleared in finally, even when a child throws.
                var children = GetChildItems();
                if (children != null) {
                    var count = children.Count;
                    try {
                        ChildItems.SetVisitor(this.GetVisitor());
                        for (int index = 0; index < count; index++) {
                            var child = children[index];
                            if (child != null) child.Accept(visitor);
                        }
                    }
                    finally {
                        ChildItems.SetVisitor(null);
                    }
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
            // These values are read and discarded. Each read still follows its BeginKey, so a read
            // that throws is reported with the right key current and ends the walk.
            _ = GetCaption();
            visitor.BeginKey(ManifestStrings.ResolveString(-42011809));
            _ = GetPrefix();
            visitor.BeginKey(ManifestStrings.ResolveString(-42009384));
            _ = GetSuffix();
            visitor.BeginKey(ManifestStrings.ResolveString(-42073031));
            _ = GetRepeatCount();
            visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
            {
                // The name text and any string items of the first link are read and discarded
                // before the link itself is visited.
                var first = GetFirstLink();
                if (first != null && (first.GetAtom() is NameAtom nameAtom)) { var text = nameAtom.Text; _ = text; }
                if (first != null && first.GetType().IsGenericType && first.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>)) {
                    var items = (IList<string>)first;
                    if (items != null) { int itemCount = items.Count; for (int index = 0; index < itemCount; index++) { string item = items[index]; _ = item; } }
                }
                if (first != null) first.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42011947));
            {
                var second = GetSecondLink();
                if (second != null && (second.GetAtom() is NameAtom nameAtom)) { var text = nameAtom.Text; _ = text; }
                if (second != null && second.GetType().IsGenericType && second.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>)) {
                    var items = (IList<string>)second;
                    if (items != null) { int itemCount = items.Count; for (int index = 0; index < itemCount; index++) { string item = items[index]; _ = item; } }
                }
                if (second != null) second.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073682));
            {
                var kindElement = GetKind();
                if (kindElement != null) kindElement.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023983));
            _ = GetNote();
            visitor.BeginKey(ManifestStrings.ResolveString(-42046420));
            {
                // Only a priority outside the range 0 to 2 is passed on as text: 3 gives "3", -1
                // gives "-1", and 1 gives nothing. A null priority fails both comparisons and is
                // skipped.
                var priority = GetPriority();
                if (priority < 0) visitor.ProcessOperator(System.Convert.ToString(priority));
                if (priority > 2) visitor.ProcessOperator(System.Convert.ToString(priority));
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42010781));
            _ = GetDescription();
            visitor.BeginKey(ManifestStrings.ResolveString(-42024122));
            {
                var third = GetThirdLink();
                // A string atom's text is read and discarded before the third link is visited.
                if (third != null && (third.GetAtom() is StringAtom stringAtom)) { var text = stringAtom.Text; _ = text; }
                if (third != null) third.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42024090));
            {
                // Follows the same pattern as the child list: the array's visitor is set for the
                // loop, null items are skipped, and the visitor is cleared in finally.
                var elements = GetElementItems();
                if (elements != null) {
                    var count = elements.Count;
                    try {
                        ElementItems.SetVisitor(this.GetVisitor());
                        for (int index = 0; index < count; index++) {
                            var element = elements[index];
                            if (element != null) element.Accept(visitor);
                        }
                    }
                    finally {
                        ElementItems.SetVisitor(null);
                    }
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42024914));
            _ = GetLevel();
        }
        catch (global::System.Exception ex) {
            // An exception from any step is reported against this element, and the keys after it
            // are not walked.
            visitor.ReportError(this, ex);
        }
        finally {
            // Runs on every path, including an early return and an exception, so the element never
            // keeps a visitor after Accept.
            base.SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// May return null; GetKeyKind and Accept both check for that before using it.
    /// </summary>
    public AttributedElement GetInnerElement() {
        return base.GetAttributedElement();
    }
    /// <summary>
    /// The label is stored as a string value, while caption, prefix, suffix, note and description
    /// below are stored as name values under their own keys.
    /// </summary>
    public string GetLabel() {
        return base.GetStringValue(ManifestStrings.ResolveString(-42021653));
    }
    public void SetLabel(string value) {
        base.SetStringValue(ManifestStrings.ResolveString(-42021653), value);
    }
    public string GetCaption() {
        return base.GetNameValue(ManifestStrings.ResolveString(-42055035));
    }
    public void SetCaption(string value) {
        base.SetNameValue(ManifestStrings.ResolveString(-42055035), value);
    }
    public string GetPrefix() {
        return base.GetNameValue(ManifestStrings.ResolveString(-42011809));
    }
    public void SetPrefix(string value) {
        base.SetNameValue(ManifestStrings.ResolveString(-42011809), value);
    }
    public string GetSuffix() {
        return base.GetNameValue(ManifestStrings.ResolveString(-42009384));
    }
    public void SetSuffix(string value) {
        base.SetNameValue(ManifestStrings.ResolveString(-42009384), value);
    }
    /// <summary>
    /// Repeat count, priority and level are nullable ints, so the setters accept null.
    /// </summary>
    public int? GetRepeatCount() {
        return base.GetIntValue(ManifestStrings.ResolveString(-42073031));
    }
    public void SetRepeatCount(int? value) {
        base.SetIntValue(ManifestStrings.ResolveString(-42073031), value);
    }
    public string GetNote() {
        return base.GetNameValue(ManifestStrings.ResolveString(-42023983));
    }
    public void SetNote(string value) {
        base.SetNameValue(ManifestStrings.ResolveString(-42023983), value);
    }
    public int? GetPriority() {
        return base.GetIntValue(ManifestStrings.ResolveString(-42046420));
    }
    public void SetPriority(int? value) {
        base.SetIntValue(ManifestStrings.ResolveString(-42046420), value);
    }
    public string GetDescription() {
        return base.GetNameValue(ManifestStrings.ResolveString(-42010781));
    }
    public void SetDescription(string value) {
        base.SetNameValue(ManifestStrings.ResolveString(-42010781), value);
    }
    public int? GetLevel() {
        return base.GetIntValue(ManifestStrings.ResolveString(-42024914));
    }
    public void SetLevel(int? value) {
        base.SetIntValue(ManifestStrings.ResolveString(-42024914), value);
    }
    /// <summary>
    /// Clears the base's state first, then drops every child element field declared in this class.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        LinkedNode = null;
        ChildItems = null;
        FirstLink = null;
        SecondLink = null;
        Kind = null;
        ThirdLink = null;
        ElementItems = null;
    }
    /// <summary>
    /// Static, so these two factory slots are shared by all instances of this class.
    /// </summary>
    private static class HandlerCache {
        public static global::WebAlvetor.IG.Elements.Element.ElementFactory EnterHandler;
        public static global::WebAlvetor.IG.Elements.Element.ElementFactory ExitHandler;
    }
}
internal sealed partial class ValueListElement2 : PageElement2 {
    /// <summary>
    /// Child element fields hidden from the debugger; ResetElements sets all five back to null.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected GroupElement15 LeadChild;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.Element Operand;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FlaggedElement FlagItem;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.AtomicArrayElement<double> ValueItems;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected GroupElement16 Terminator;

    /// <summary>
    /// New instances own their atom unless the source constructor chooses otherwise.
    /// </summary>
    public ValueListElement2() {
        base.SetOwnsAtom(true);
    }
    public ValueListElement2(global::WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) : this() {
        if (!Initialize(atom, indirect))
            throw new global::System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public ValueListElement2(IndirectObject indirect) : this() {
        if (!Initialize(indirect)) throw new global::System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    /// <summary>
    /// Default keeps the owning state set by this(); Owned sets it explicitly and Borrowed clears
    /// it. The new element then attaches to the source's document.
    /// </summary>
    public ValueListElement2(global::WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) base.SetOwnsAtom(true);
        if (mode == CreateMode.Borrowed) base.SetOwnsAtom(false);
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// Lists one key of its own after the base's keys.
    /// </summary>
    internal override void CollectKeys(global::System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42070989)});
    }
    /// <summary>
    /// Unlike CompositeElement5 there is no inner element step: the base is asked first, then this
    /// table. For example, "A" gives Inheritable, "H" gives Indirect, and two other keys give
    /// Numeric.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) return kind;
        if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42070989)) || string.Equals(key, ManifestStrings.ResolveString(-42070989))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, "A") || string.Equals(key, "A")) {
            kind = ElementFlags.Inheritable;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42018501)) || string.Equals(key, ManifestStrings.ResolveString(-42018501))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, "H") || string.Equals(key, "H")) {
            kind = ElementFlags.Indirect;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42072913)) || string.Equals(key, ManifestStrings.ResolveString(-42072913))) {
            kind = ElementFlags.Numeric;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42018506)) || string.Equals(key, ManifestStrings.ResolveString(-42018506))) {
            kind = ElementFlags.Named;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42018545)) || string.Equals(key, ManifestStrings.ResolveString(-42018545))) {
            kind = ElementFlags.Numeric;
        }
        return kind;
    }
    /// <summary>
    /// Same frame as the other Accept methods: an early return on a refused BeginElement still
    /// reaches EndElement, and an exception ends the walk through ReportError.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) return;
            base.Accept(visitor);
            base.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            {
                var source = GetSource();
                // The two tests are independent. A null source only opens a block; a non-null
                // source is passed on unless it equals the one value tested.
                if (source == null) visitor.BeginBlock();
                if (!string.Equals(source, ManifestStrings.ResolveString(-42070748))) if (source != null) visitor.ProcessOperator(source);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
            {
                var lead = GetLeadChild();
                if (lead != null) lead.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018501));
            {
                var operand = GetOperand();
                // Name or string text of the operand is read and discarded, then the operand
                // element itself is visited.
                if (operand != null && (operand.GetAtom() is NameAtom nameAtom)) { object text = nameAtom.Text; _ = text; }
                if (operand != null && (operand.GetAtom() is StringAtom stringAtom)) { var content = stringAtom.Text; _ = content; }
                if (operand != null) operand.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42072751));
            {
                var format = GetFormat();
                // The format is passed on only when it is non-null and equals none of the four
                // values tested.
                if (!string.Equals(format, ManifestStrings.ResolveString(-42059125)) && !string.Equals(format, ManifestStrings.ResolveString(-42070719)) && !string.Equals(format, ManifestStrings.ResolveString(-42070639)) && !string.Equals(format, ManifestStrings.ResolveString(-42071027))) if (format != null) visitor.ProcessOperator(format);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018506));
            {
                var flagItem = GetFlagItem();
                if (flagItem != null) flagItem.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018545));
            {
                // The values are doubles rather than elements, so each one is only read. The
                // array's visitor is still set for the loop and cleared in finally.
                var values = GetValueItems();
                if (values != null) {
                    var count = values.Count;
                    try {
                        ValueItems.SetVisitor(this.GetVisitor());
                        for (int index = 0; index < count; index++) {
                            _ = values[index];
                        }
                    }
                    finally {
                        ValueItems.SetVisitor(null);
                    }
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42072913));
            {
                var terminator = GetTerminator();
                if (terminator != null) terminator.Accept(visitor);
            }
        }
        catch (global::System.Exception ex) {
            visitor.ReportError(this, ex);
        }
        finally {
            base.SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// Format is stored as a string value, not a name value.
    /// </summary>
    public string GetFormat() {
        return base.GetStringValue(ManifestStrings.ResolveString(-42072751));
    }
    public void SetFormat(string value) {
        base.SetStringValue(ManifestStrings.ResolveString(-42072751), value);
    }
    /// <summary>
    /// Clears the base's state, then all five child element fields of this class.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        LeadChild = null;
        Operand = null;
        FlagItem = null;
        ValueItems = null;
        Terminator = null;
    }
    /// <summary>
    /// Static, so this factory slot is shared by all instances of this class.
    /// </summary>
    private static class RenderHandlerCache {
        public static global::WebAlvetor.IG.Elements.Element.ElementFactory RenderHandler;
    }
}
internal sealed partial class SequenceElement3 : GroupElement15 {
    /// <summary>
    /// Child element fields hidden from the debugger; ResetElements clears all three.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PairElement PairItem;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TypedElement TypedItem;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected CaptionedElement CaptionedItem;

    /// <summary>
    /// Does not call SetOwnsAtom, so atom ownership stays whatever the base gives it, and
    /// CreateMode.Default in the source constructor leaves that unchanged.
    /// </summary>
    public SequenceElement3() {
    }
    public SequenceElement3(global::WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) : this() {
        if (!Initialize(atom, indirect))
            throw new global::System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public SequenceElement3(IndirectObject indirect) : this() {
        if (!Initialize(indirect)) throw new global::System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    public SequenceElement3(global::WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) base.SetOwnsAtom(true);
        if (mode == CreateMode.Borrowed) base.SetOwnsAtom(false);
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// Lists three keys after the base's keys.
    /// </summary>
    internal override void CollectKeys(global::System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42023771), ManifestStrings.ResolveString(-42030162)});
    }
    /// <summary>
    /// Every key this table matches is reported as Grouped, and this is checked only after the base
    /// returns None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) return kind;
        if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42045496)) || string.Equals(key, ManifestStrings.ResolveString(-42045496))) {
            kind = ElementFlags.Grouped;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42023771)) || string.Equals(key, ManifestStrings.ResolveString(-42023771))) {
            kind = ElementFlags.Grouped;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42067257)) || string.Equals(key, ManifestStrings.ResolveString(-42067257))) {
            kind = ElementFlags.Grouped;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42030162)) || string.Equals(key, ManifestStrings.ResolveString(-42030162))) {
            kind = ElementFlags.Grouped;
        }
        return kind;
    }
    /// <summary>
    /// Follows the same BeginElement/ReportError/EndElement frame as the other element classes.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) return;
            base.Accept(visitor);
            base.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            {
                var kind = GetKind();
                // A null kind opens a block; a non-null kind is passed on unless it equals the one
                // value tested.
                if (kind == null) visitor.BeginBlock();
                if (!string.Equals(kind, ManifestStrings.ResolveString(-42070107))) if (kind != null) visitor.ProcessOperator(kind);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023771));
            {
                var pair = GetPairItem();
                // A missing pair item opens a block instead. A present item with no reference
                // first closes a block on the element's current visitor, which is the visitor set
                // just above, and is then visited.
                if (pair == null) visitor.BeginBlock();
                if (pair != null) {
                    if (pair.GetReference() == null && this.GetVisitor() != null) this.GetVisitor().EndBlock();
                    pair.Accept(visitor);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42067257));
            {
                var typed = GetTypedItem();
                if (typed != null) {
                    // Same reference rule as the pair item, but a missing typed item opens no
                    // block.
                    if (typed.GetReference() == null && this.GetVisitor() != null) this.GetVisitor().EndBlock();
                    typed.Accept(visitor);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42030162));
            {
                var captioned = GetCaptionedItem();
                // A missing captioned item opens a block; a present one is visited with no block
                // call.
                if (captioned == null) visitor.BeginBlock();
                if (captioned != null) {
                    captioned.Accept(visitor);
                }
            }
        }
        catch (global::System.Exception ex) {
            visitor.ReportError(this, ex);
        }
        finally {
            base.SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public override void ResetElements() {
        base.ResetElements();
        PairItem = null;
        TypedItem = null;
        CaptionedItem = null;
    }
}
/// <summary>
/// Dictionary-backed element with three string entries and one integer entry. It keeps no child
/// element fields, so ResetElements only defers to the base.
/// </summary>
internal class LeafElement : global::WebAlvetor.IG.Elements.Element {
    public LeafElement() {
    }
    /// <summary>
    /// Throws ArgumentException when Initialize rejects the input; the override below rejects any
    /// atom that is not a DictAtom.
    /// </summary>
    public LeafElement(global::WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) : this() {
        if (!Initialize(atom, indirect))
            throw new global::System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public LeafElement(IndirectObject indirect) : this() {
        if (!Initialize(indirect)) throw new global::System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    public LeafElement(global::WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) base.SetOwnsAtom(true);
        if (mode == CreateMode.Borrowed) base.SetOwnsAtom(false);
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// The base must accept the atom first; only then is the stored atom required to be a DictAtom.
    /// </summary>
    public override bool Initialize(global::WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirect) {
        return base.Initialize(atom, indirect) && (base.GetAtom() is DictAtom);
    }
    /// <summary>
    /// Consulted only when the base returns None. Three keys give Known; the index key also carries
    /// Extended.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) return kind;
        if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42045466)) || string.Equals(key, ManifestStrings.ResolveString(-42045466))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42008822)) || string.Equals(key, ManifestStrings.ResolveString(-42008822))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42008832)) || string.Equals(key, ManifestStrings.ResolveString(-42008832))) {
            kind = ElementFlags.Known;
        }
        else if (string.ReferenceEquals(key, ManifestStrings.ResolveString(-42008816)) || string.Equals(key, ManifestStrings.ResolveString(-42008816))) {
            // Combines two flags, so callers testing for Known must use a bit test rather than
            // equality.
            kind = ElementFlags.Known | ElementFlags.Extended;
        }
        return kind;
    }
    /// <summary>
    /// Same frame as the other Accept methods. Each text value is passed on only when it is
    /// non-null and not one of the values listed for its key: one for the lead text, four for the
    /// trail text, two for the alt text.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) return;
            base.Accept(visitor);
            base.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            {
                var leadText = GetLeadText();
                if (!string.Equals(leadText, ManifestStrings.ResolveString(-42008723))) if (leadText != null) visitor.ProcessOperator(leadText);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008822));
            {
                var trailText = GetTrailText();
                if (!string.Equals(trailText, ManifestStrings.ResolveString(-42046147)) && !string.Equals(trailText, ManifestStrings.ResolveString(-42008717)) && !string.Equals(trailText, ManifestStrings.ResolveString(-42008760)) && !string.Equals(trailText, ManifestStrings.ResolveString(-42008764))) if (trailText != null) visitor.ProcessOperator(trailText);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008832));
            {
                var altText = GetAltText();
                if (!string.Equals(altText, ManifestStrings.ResolveString(-42008752)) && !string.Equals(altText, ManifestStrings.ResolveString(-42008670))) if (altText != null) visitor.ProcessOperator(altText);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008816));
            // The index is read and discarded; a read that throws is still reported under this
            // key.
            _ = GetIndex();
        }
        catch (global::System.Exception ex) {
            visitor.ReportError(this, ex);
        }
        finally {
            base.SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// All three texts use string value storage, each under its own key.
    /// </summary>
    public string GetLeadText() {
        return base.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }
    public void SetLeadText(string value) {
        base.SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }
    public string GetTrailText() {
        return base.GetStringValue(ManifestStrings.ResolveString(-42008822));
    }
    public void SetTrailText(string value) {
        base.SetStringValue(ManifestStrings.ResolveString(-42008822), value);
    }
    public string GetAltText() {
        return base.GetStringValue(ManifestStrings.ResolveString(-42008832));
    }
    public void SetAltText(string value) {
        base.SetStringValue(ManifestStrings.ResolveString(-42008832), value);
    }
    /// <summary>
    /// The index is a nullable int, so the setter accepts null.
    /// </summary>
    public int? GetIndex() {
        return base.GetIntValue(ManifestStrings.ResolveString(-42008816));
    }
    public void SetIndex(int? value) {
        base.SetIntValue(ManifestStrings.ResolveString(-42008816), value);
    }
    /// <summary>
    /// Has no child element fields to clear, so only the base state is reset.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
    }
}
