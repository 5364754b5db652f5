/*
 * Wraps a dictionary atom as an element with three properties: an integer length and two arrays of
 * doubles. The constructors reject atoms that fail CanAdopt. WriteTo walks the three properties
 * through an ElementWriter, and the arrays are read through cached AtomicArrayElement wrappers
 * that ClearReferences drops.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class DoubleArrayElement2 : Element {
    /// <summary>
    /// Cached wrapper for the first double array. WriteTo gives it the writer only while it reads
    /// the elements.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> FirstValues;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> SecondValues;
    public DoubleArrayElement2() {
    }
    /// <summary>
    /// Throws ArgumentException when CanAdopt rejects the atom, so a constructed instance has
    /// passed the dictionary check.
    /// </summary>
    public DoubleArrayElement2(Atom atom, ParseContext context) : this() {
        if (!CanAdopt(atom, context)) {
            throw new ArgumentException(StringTable.Get(1990498551));
        }
    }
    public DoubleArrayElement2(ParseContext context) : this() {
        if (!CanAdopt(context)) {
            throw new ArgumentException(StringTable.Get(1990500139));
        }
    }
    /// <summary>
    /// InitMode.Default leaves the auto-create setting untouched. Only the context is taken from
    /// source, not its atom.
    /// </summary>
    public DoubleArrayElement2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
        if (mode == InitMode.AutoCreate) {
            SetAutoCreate(true);
        }
        if (mode == InitMode.NoAutoCreate) {
            SetAutoCreate(false);
        }
        SetContext(source.GetContext());
    }
    public override bool CanAdopt(Atom atom, ParseContext context) {
        // The dictionary test reads this element's own atom through GetAtom, after the base check
        // has been given the incoming atom.
        return base.CanAdopt(atom, context) && (object)GetAtom() is AtomDictionary;
    }
    internal override void CollectPropertyNames(List<string> names) {
        base.CollectPropertyNames(names);
        names.AddRange(new string[]{StringTable.Get(1990483611), StringTable.Get(1990506083), StringTable.Get(1990505674)});
    }
    /// <summary>
    /// A non-None flag from the base wins. Otherwise only the three names listed in
    /// CollectPropertyNames map to Defined, and any other name gives None.
    /// </summary>
    public override ElementFlags GetPropertyType(string name) {
        ElementFlags flags = base.GetPropertyType(name);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (name == StringTable.Get(1990483611) || name == StringTable.Get(1990506083) || name == StringTable.Get(1990505674)) {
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
            writer.Enter(StringTable.Get(1990483611));
            // A null length counts as absent, and the writer is told the value is missing.
            if (!GetLength().HasValue) {
                writer.WriteMissing();
            }
            writer.Enter(StringTable.Get(1990506083));
            IList<double> first = GetFirstValues();
            if (first == null) {
                writer.WriteMissing();
            }
            int i, j;
            IList<double> second;
            int firstCount;
            if (first != null) {
                firstCount = first.Count;
                // The writer is attached to FirstValues only for the loop and detached in finally,
                // even if reading an element throws.
                try {
                    FirstValues.SetWriter(GetWriter());
                    for (i = 0; i < firstCount; i++) {
                        // Each indexed read happens while FirstValues holds the writer; the value
                        // itself is discarded.
                        _ = first[i];
                    }
                } finally {
                    FirstValues.SetWriter(null);
                }
            }
            writer.Enter(StringTable.Get(1990505674));
            second = GetSecondValues();
            int secondCount;
            if (second != null) {
                secondCount = second.Count;
                // This mirrors the first array, with SecondValues holding the writer for the
                // duration of the reads.
                try {
                    SecondValues.SetWriter(GetWriter());
                    for (j = 0; j < secondCount; j++) {
                        _ = second[j];
                    }
                } finally {
                    SecondValues.SetWriter(null);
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
    public System.Nullable<int> GetLength() {
        return GetInt(StringTable.Get(1990483611));
    }
    public void SetLength(System.Nullable<int> value) {
        SetInt(StringTable.Get(1990483611), value);
    }
    public override void ClearReferences() {
        base.ClearReferences();
        FirstValues = null;
        SecondValues = null;
    }
}
