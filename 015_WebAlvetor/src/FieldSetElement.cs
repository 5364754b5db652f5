internal sealed partial class FieldSetElement : WebAlvetor.IG.Elements.Element {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ElementCollection2<WebAlvetor.IG.Elements.Element> Children;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TextValueElement Attributes;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ElementCollection2<ElementGroup6> Entries;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Values;
    /// <summary>
    /// The parameterless constructor marks new instances indirect, and every other constructor
    /// chains to it, so indirect is the starting state until a later call changes it.
    /// </summary>
    public FieldSetElement() {
        SetIndirect(true);
    }
    /// <summary>
    /// Throws ArgumentException with a string-table message when Validate rejects the atom, so an
    /// instance built this way has passed validation.
    /// </summary>
    public FieldSetElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
        if (!Validate(atom, context)) {
            throw new System.ArgumentException(StringTable.GetString(1990498551));
        }
    }
    public FieldSetElement(ParseContext context) : this() {
        if (!Validate(context)) {
            throw new System.ArgumentException(StringTable.GetString(1990500139));
        }
    }
    /// <summary>
    /// Default mode keeps the indirect state set by this(), while Indirect and Direct set it
    /// explicitly. The new element then adopts the atom returned by source.GetAtom().
    /// </summary>
    public FieldSetElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
        if (mode == InitMode.Indirect) {
            SetIndirect(true);
        }
        if (mode == InitMode.Direct) {
            SetIndirect(false);
        }
        SetAtom(source.GetAtom());
    }
    /// <summary>
    /// Accepts only when the base check passes and the resolved atom is an AtomDictionary. Because
    /// &amp;&amp; short-circuits, GetResolvedAtom is not consulted after a base failure.
    /// </summary>
    public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
        return base.Validate(atom, context) && GetResolvedAtom() is AtomDictionary;
    }
    /// <summary>
    /// Appends six keys after whatever the base adds, so base names come first in the list.
    /// </summary>
    internal override void CollectFieldNames(System.Collections.Generic.List<string> names) {
        base.CollectFieldNames(names);
        names.AddRange(new string[]{StringTable.GetString(1990476733), StringTable.GetString(1990487697), StringTable.GetString(1990488045), StringTable.GetString(1990476743), StringTable.GetString(1990524530), StringTable.GetString(1990499527)});
    }
    /// <summary>
    /// A nonzero flag from the base is returned as is. Otherwise two keys map to Required, thirteen
    /// map to Optional, and any other name returns 0.
    /// </summary>
    public override ElementFlags GetFlagsForName(string name) {
        ElementFlags flags = base.GetFlagsForName(name);
        if (flags != 0) {
            return flags;
        }
        if (name == StringTable.GetString(1990524616) || name == StringTable.GetString(1990499527)) {
            flags = ElementFlags.Required;
        } else if (name == StringTable.GetString(1990476733)
            || name == StringTable.GetString(1990487697)
            || name == StringTable.GetString(1990497437)
            || name == StringTable.GetString(1990476763)
            || name == StringTable.GetString(1990488045)
            || name == StringTable.GetString(1990496619)
            || name == StringTable.GetString(1990476743)
            || name == StringTable.GetString(1990476778)
            || name == StringTable.GetString(1990476752)
            || name == StringTable.GetString(1990476303)
            || name == StringTable.GetString(1990476793)
            || name == StringTable.GetString(1990476316)
            || name == StringTable.GetString(1990524530)) {
            flags = ElementFlags.Optional;
        }
        return flags;
    }
    /// <summary>
    /// Walks the fields in a fixed order and enters each key on the writer before checking or
    /// writing that field. If writer.Enter(this) returns false, nothing is written, but the finally
    /// block still clears the writer and calls Leave.
    /// </summary>
    public override void WriteContent(ElementWriter writer) {
        try {
            if (!writer.Enter(this)) {
                return;
            }
            base.WriteContent(writer);
            // SetWriter makes this writer available to GetWriter for the rest of the walk, and the
            // outer finally resets it to null.
            SetWriter(writer);
            writer.Enter(StringTable.GetString(1990524616));
            string name = Name();
            // A null name is accepted. Any other value must equal the single allowed string-table
            // value, or it is reported as invalid.
            if (!(name == StringTable.GetString(1990497317)) && name != null) {
                writer.ReportInvalidValue(name);
            }
            writer.Enter(StringTable.GetString(1990476733));
            // Prefix, Suffix, Template and Locale share one rule: only a null value is reported as
            // missing, and no value rule is applied.
            if (Prefix() == null) {
                writer.ReportMissing();
            }
            writer.Enter(StringTable.GetString(1990487697));
            if (Suffix() == null) {
                writer.ReportMissing();
            }
            writer.Enter(StringTable.GetString(1990497437));
            // The result is discarded, so the field is read under its key with no missing or value
            // check. Culture, Mode and Scope below are treated the same way.
            Format();
            writer.Enter(StringTable.GetString(1990476763));
            Pattern();
            writer.Enter(StringTable.GetString(1990488045));
            if (Template() == null) {
                writer.ReportMissing();
            }
            writer.Enter(StringTable.GetString(1990496619));
            Culture();
            writer.Enter(StringTable.GetString(1990476743));
            if (Locale() == null) {
                writer.ReportMissing();
            }
            writer.Enter(StringTable.GetString(1990476778));
            string alias = Alias();
            // As with Name, null passes, but here two values are allowed, and any other non-null
            // alias is reported.
            if (!(alias == StringTable.GetString(1990476328)) && !(alias == StringTable.GetString(1990481040)) && alias != null) {
                writer.ReportInvalidValue(alias);
            }
            writer.Enter(StringTable.GetString(1990476752));
            Mode();
            writer.Enter(StringTable.GetString(1990476303));
            Scope();
            writer.Enter(StringTable.GetString(1990476793));
            // Children and Attributes are optional here. A null value is skipped without a missing
            // report, and a non-null one is written through WriteTo.
            ElementCollection2<WebAlvetor.IG.Elements.Element> children = GetChildren();
            if (children != null) {
                children.WriteTo(writer);
            }
            writer.Enter(StringTable.GetString(1990476316));
            TextValueElement attributes = GetAttributes();
            if (attributes != null) {
                attributes.WriteTo(writer);
            }
            writer.Enter(StringTable.GetString(1990524530));
            ElementCollection2<ElementGroup6> entries = GetEntries();
            // Entries is required: a null value gets a missing report, otherwise the collection is
            // written.
            if (entries == null) {
                writer.ReportMissing();
            }
            if (entries != null) {
                entries.WriteTo(writer);
            }
            writer.Enter(StringTable.GetString(1990499527));
            System.Collections.Generic.IList<string> values = GetValues();
            if (values == null) {
                writer.ReportMissing();
            }
            if (values != null) {
                // The count is read once before the loop. Each item is read while the Values field
                // carries this element's writer, and the inner finally detaches that writer even
                // if a read throws, before the outer catch reports the error.
                int count = values.Count;
                try {
                    Values.SetWriter(GetWriter());
                    for (int i = 0; i < count; i++) {
                        _ = values[i];
                    }
                } finally {
                    Values.SetWriter(null);
                }
            }
            return;
        } catch (System.Exception ex) {
            // An exception ends the walk at the failing field. It is reported against this element
            // and not rethrown, so the remaining fields are not checked.
            writer.ReportError(this, ex);
            return;
        } finally {
            SetWriter(null);
            writer.Leave(this);
        }
    }
    public string Name() {
        // Name and Alias go through GetNameValue, and the other string fields go through
        // GetStringValue. Each getter and setter pair uses the same string-table key.
        return GetNameValue(StringTable.GetString(1990524616));
    }
    public void Name(string value) {
        SetNameValue(StringTable.GetString(1990524616), value);
    }
    public string Prefix() {
        return GetStringValue(StringTable.GetString(1990476733));
    }
    public void Prefix(string value) {
        SetStringValue(StringTable.GetString(1990476733), value);
    }
    public string Suffix() {
        return GetStringValue(StringTable.GetString(1990487697));
    }
    public void Suffix(string value) {
        SetStringValue(StringTable.GetString(1990487697), value);
    }
    public string Format() {
        return GetStringValue(StringTable.GetString(1990497437));
    }
    public void Format(string value) {
        SetStringValue(StringTable.GetString(1990497437), value);
    }
    public string Pattern() {
        return GetStringValue(StringTable.GetString(1990476763));
    }
    public void Pattern(string value) {
        SetStringValue(StringTable.GetString(1990476763), value);
    }
    public string Template() {
        return GetStringValue(StringTable.GetString(1990488045));
    }
    public void Template(string value) {
        SetStringValue(StringTable.GetString(1990488045), value);
    }
    public string Culture() {
        return GetStringValue(StringTable.GetString(1990496619));
    }
    public void Culture(string value) {
        SetStringValue(StringTable.GetString(1990496619), value);
    }
    public string Locale() {
        return GetStringValue(StringTable.GetString(1990476743));
    }
    public void Locale(string value) {
        SetStringValue(StringTable.GetString(1990476743), value);
    }
    public string Alias() {
        return GetNameValue(StringTable.GetString(1990476778));
    }
    public void Alias(string value) {
        SetNameValue(StringTable.GetString(1990476778), value);
    }
    public string Mode() {
        return GetStringValue(StringTable.GetString(1990476752));
    }
    public void Mode(string value) {
        SetStringValue(StringTable.GetString(1990476752), value);
    }
    public string Scope() {
        return GetStringValue(StringTable.GetString(1990476303));
    }
    public void Scope(string value) {
        SetStringValue(StringTable.GetString(1990476303), value);
    }
    /// <summary>
    /// Clears the four child-element fields after the base reset.
    /// </summary>
    public override void ResetFields() {
        base.ResetFields();
        Children = null;
        Attributes = null;
        Entries = null;
        Values = null;
    }
}
