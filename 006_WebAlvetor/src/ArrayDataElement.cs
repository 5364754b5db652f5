/*
 * Walks an element that holds two double arrays, an array of SampleElement and a bool array, and
 * reports its keys and contents to a content visitor. CollectKeys and GetKeyKind extend the base
 * class's key lists, and any key the base already classifies keeps the base result. Accept visits
 * the base first, then each key in a fixed order. While the entries of a sub-array are read, the
 * visitor is attached to the matching field. ResetElements clears those four fields after the base
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayDataElement : DoubleArrayElement
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> Values;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> Weights;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ArrayElement<SampleElement> Elements;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<bool> Flags;
    public ArrayDataElement() { /* nop */ }
    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom and object pair, so a constructed
    /// instance has always passed initialization.
    /// </summary>
    public ArrayDataElement(Atom atom, IndirectObject obj) : this() { if (!Initialize(atom, obj)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
    public ArrayDataElement(IndirectObject obj) : this() { if (!Initialize(obj)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
    /// <summary>
    /// Copy turns atom ownership on and Reference turns it off. Default leaves whatever ownership
    /// the base class starts with, because the parameterless constructor does nothing. The new
    /// element then joins the source element's document.
    /// </summary>
    public ArrayDataElement(Element source, CreateMode mode = CreateMode.Default) : this() { if (mode == CreateMode.Copy) SetOwnsAtom(true); if (mode == CreateMode.Reference) SetOwnsAtom(false); AttachDocument(source.GetDocument()); }
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42064030), ManifestStrings.ResolveString(-42064016), ManifestStrings.ResolveString(-42041916) });
    }
    public override ElementFlags GetKeyKind(string key)
    {
        var kind = base.GetKeyKind(key);
        // A nonzero base result wins, so this class only classifies keys the base class does not
        // know.
        if (kind != 0) return kind;
        // Five keys are marked Known here, and every other key keeps the zero kind that came from
        // the base.
        if (key == ManifestStrings.ResolveString(-42064030) || key == ManifestStrings.ResolveString(-42064016) || key == ManifestStrings.ResolveString(-42064051) || key == ManifestStrings.ResolveString(-42041916) || key == ManifestStrings.ResolveString(-42063989)) kind = ElementFlags.Known;
        return kind;
    }
    public override void Accept(ContentVisitor visitor)
    {
        // Any exception from the steps below goes to visitor.ReportError instead of propagating.
        // The element's visitor is cleared afterwards whether or not an exception occurred.
        try
        {
            // Returning here still runs the finally block, so EndElement is called even when
            // BeginElement declines the element.
            if (!visitor.BeginElement(this)) return;
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42064030));
            int count;
            int? bitDepth = GetBitDepth();
            // A missing depth opens a block. A present depth is emitted as an operator unless it
            // equals 3: for example, 8 produces the operator "8" and 3 produces nothing.
            if (!bitDepth.HasValue) visitor.BeginBlock();
            if (bitDepth.HasValue && bitDepth.GetValueOrDefault() != 3) visitor.ProcessOperator(bitDepth.ToString());
            visitor.BeginKey(ManifestStrings.ResolveString(-42064016));
            IList<double> values = GetValues();
            if (values == null) visitor.BeginBlock();
            if (values != null)
            {
                count = values.Count;
                // A count other than six is reported with the expected and actual sizes, and the
                // values are still walked. For example, four values call SetSize(6, 4).
                if (count != 6) visitor.SetSize(6, count);
                try
                {
                    // The visitor is attached to the Values field only while its entries are read,
                    // and the finally block detaches it even if a read throws.
                    Values.SetVisitor(GetVisitor());
                    // Each entry is read only for the effect of the access, and the value is
                    // discarded.
                    for (var i = 0; i < count; i++) { _ = values[i]; }
                }
                finally
                {
                    Values.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42064051));
            // Unlike the values and elements, a missing weights array opens no block.
            IList<double> weights = GetWeights();
            if (weights != null)
            {
                count = weights.Count;
                // Weights and flags each expect two entries, checked the same way as values, so
                // three weights call SetSize(2, 3).
                if (count != 2) visitor.SetSize(2, count);
                try
                {
                    Weights.SetVisitor(GetVisitor());
                    for (var i = 0; i < count; i++) { _ = weights[i]; }
                }
                finally
                {
                    Weights.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42041916));
            var elements = GetElements();
            if (elements == null) visitor.BeginBlock();
            if (elements != null)
            {
                count = elements.Count;
                try
                {
                    Elements.SetVisitor(GetVisitor());
                    for (var i = 0; i < count; i++)
                    {
                        var element = elements[i];
                        // Null entries are skipped rather than visited.
                        if (element == null) { continue; }
                        // Each non-null sample visits itself with the same visitor, which nests
                        // its Begin/EndElement pair inside this element's pair.
                        element.Accept(visitor);
                    }
                }
                finally
                {
                    Elements.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42063989));
            IList<bool> flags = GetFlags();
            if (flags != null)
            {
                count = flags.Count;
                if (count != 2) visitor.SetSize(2, count);
                try
                {
                    Flags.SetVisitor(GetVisitor());
                    for (var i = 0; i < count; i++) { _ = flags[i]; }
                }
                finally
                {
                    Flags.SetVisitor(null);
                }
            }
        }
        catch (Exception ex) { visitor.ReportError(this, ex); }
        finally { SetVisitor(null); visitor.EndElement(this); }
    }
    public override void ResetElements()
    {
        base.ResetElements();
        // The base state is reset first, and then the four sub-array fields are dropped.
        Values = null;
        Weights = null;
        Elements = null;
        Flags = null;
    }
    /// <summary>
    /// Holds a factory delegate in a static field, so one value is shared by every instance.
    /// </summary>
    private static class CachedHandlers
    {
        public static Element.ElementFactory DefaultHandler;
    }
}
