/*
 * Wraps a dictionary atom as an element with an inner content element, a link that resolves to an
 * integer or a text value, and a string array that is expected to hold two entries. The
 * constructors reject atoms that fail CanAdopt. WriteTo walks the three keys through an
 * ElementWriter, reporting a missing inner element and an array whose count is not 2, and catches
 * any exception as an error on this element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class PairElement : Element {
    /// <summary>
    /// Cached inner content element, which ClearReferences drops along with the other cached
    /// fields.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContentElement7 Inner;
    /// <summary>
    /// Built lazily by GetLink and kept only when the referenced atom resolves to an AtomValue or
    /// TextAtom.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Link;
    /// <summary>
    /// Cached string array wrapper; WriteTo gives it the writer only while it reads the entries.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Values;
    public PairElement() {
    }
    public PairElement(Atom atom, ParseContext context) : this() {
        if (!CanAdopt(atom, context)) {
            throw new ArgumentException(StringTable.Get(1990498551));
        }
    }
    public PairElement(ParseContext context) : this() {
        if (!CanAdopt(context)) {
            throw new ArgumentException(StringTable.Get(1990500139));
        }
    }
    public PairElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
        if (mode == InitMode.AutoCreate) {
            SetAutoCreate(true);
        }
        if (mode == InitMode.NoAutoCreate) {
            SetAutoCreate(false);
        }
        SetContext(source.GetContext());
    }
    /// <summary>
    /// The base check receives the incoming atom, while the dictionary test reads this element's
    /// own atom.
    /// </summary>
    public override bool CanAdopt(Atom atom, ParseContext context) {
        return base.CanAdopt(atom, context) && (object)GetAtom() is AtomDictionary;
    }
    /// <summary>
    /// Only two names are added here, but GetPropertyType also accepts a third one, the key used
    /// for the value array.
    /// </summary>
    internal override void CollectPropertyNames(List<string> names) {
        base.CollectPropertyNames(names);
        names.AddRange(new string[]{StringTable.Get(1990499796), StringTable.Get(1990499663)});
    }
    public override ElementFlags GetPropertyType(string name) {
        ElementFlags flags = base.GetPropertyType(name);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (name == StringTable.Get(1990499796) || name == StringTable.Get(1990499663) || name == StringTable.Get(1990488045)) {
            flags = ElementFlags.Defined;
        }
        return flags;
    }
    public override void WriteTo(ElementWriter writer) {
        try {
            // Returning here still runs the finally block, so Leave is called even when Enter
            // refused the element.
            if (!writer.Enter((WebAlvetor.IG.Elements.Element)this)) {
                return;
            }
            base.WriteTo(writer);
            SetWriter(writer);
            writer.Enter(StringTable.Get(1990499796));
            WebAlvetor.IG.Elements.Element link;
            int i;
            ContentElement7 inner = GetInner();
            // A null inner element is reported as missing; a present one writes itself recursively
            // with the same writer.
            if (inner == null) {
                writer.WriteMissing();
            }
            if (inner != null) {
                inner.WriteTo(writer);
            }
            writer.Enter(StringTable.Get(1990499663));
            link = GetLink();
            // The link is only read here, as an integer when it is an AtomValue or as text when it
            // is a TextAtom, and nothing is written for it.
            if (link != null && (object)link.GetAtom() is AtomValue) {
                _ = ((AtomValue)(object)link.GetAtom()).IntegerValue;
            }
            if (link != null && (object)link.GetAtom() is TextAtom) {
                _ = ((TextAtom)(object)link.GetAtom()).Text;
            }
            writer.Enter(StringTable.Get(1990488045));
            System.Collections.Generic.IList<string> values = GetValues();
            if (values != null) {
                int count = values.Count;
                // A count other than 2 is reported, for example ReportCountMismatch(2, 3) for
                // three entries, but every entry is still read.
                if (count != 2) {
                    writer.ReportCountMismatch(2, count);
                }
                // The writer is attached to Values only for the loop and detached in finally, even
                // if a read throws.
                try {
                    Values.SetWriter(GetWriter());
                    for (i = 0; i < count; i++) {
                        _ = values[i];
                    }
                } finally {
                    Values.SetWriter(null);
                }
            }
            return;
        } catch (Exception ex) {
            writer.ReportError(this, ex);
            return;
        } finally {
            SetWriter(null);
            writer.Leave(this);
        }
    }
    public WebAlvetor.IG.Elements.Element GetLink() {
        // The raw entry is kept as the element's atom while the resolved target only decides
        // whether to build it. A target of any other type, or none at all, leaves Link null, so
        // the lookup runs again on the next call.
        if (Link == null) {
            Atom reference = GetEntries()[StringTable.Get(1990499663)];
            Atom target = GetContext().Resolve(reference);
            if (target != null) {
                if ((object)target is AtomValue) {
                    Link = new WebAlvetor.IG.Elements.Element(reference, GetContext());
                } else if ((object)target is TextAtom) {
                    Link = new WebAlvetor.IG.Elements.Element(reference, GetContext());
                }
            }
        }
        return Link;
    }
    public override void ClearReferences() {
        base.ClearReferences();
        Inner = null;
        Link = null;
        Values = null;
    }
    private static class ActionHolder {
        public static WebAlvetor.IG.Elements.Element.ElementDefault FirstAction;
        public static WebAlvetor.IG.Elements.Element.ElementDefault SecondAction;
    }
}
