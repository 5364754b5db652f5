internal partial class ListElement2 : WebAlvetor.IG.Elements.Element {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> ChildElements;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<GroupElement10> ChildRules;
    /// <summary>
    /// Leaves the indirect state as the base sets it, so only the mode constructor changes it.
    /// </summary>
    public ListElement2() {
    }
    public ListElement2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
        if (!Validate(atom, context)) {
            throw new System.ArgumentException(StringTable.GetString(1990498551));
        }
    }
    public ListElement2(ParseContext context) : this() {
        if (!Validate(context)) {
            throw new System.ArgumentException(StringTable.GetString(1990500139));
        }
    }
    /// <summary>
    /// Default mode leaves the indirect state untouched, while Indirect and Direct set it. The
    /// source's atom is then adopted.
    /// </summary>
    public ListElement2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
        if (mode == InitMode.Indirect) {
            SetIndirect(true);
        }
        if (mode == InitMode.Direct) {
            SetIndirect(false);
        }
        SetAtom(source.GetAtom());
    }
    public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
        return base.Validate(atom, context) && GetResolvedAtom() is AtomDictionary;
    }
    /// <summary>
    /// Appends four keys after the base names.
    /// </summary>
    internal override void CollectFieldNames(System.Collections.Generic.List<string> names) {
        base.CollectFieldNames(names);
        names.AddRange(new string[]{StringTable.GetString(1990524646), StringTable.GetString(1990488045), StringTable.GetString(1990499519), StringTable.GetString(1990469780)});
    }
    /// <summary>
    /// A nonzero base flag is returned as is. Otherwise the literals "O" and "S" and five
    /// string-table keys are Known, and anything else returns 0.
    /// </summary>
    public override ElementFlags GetFlagsForName(string name) {
        ElementFlags flags = base.GetFlagsForName(name);
        if (flags != 0) {
            return flags;
        }
        if (name == "O"
            || name == "S"
            || name == StringTable.GetString(1990524616)
            || name == StringTable.GetString(1990488045)
            || name == StringTable.GetString(1990469780)
            || name == StringTable.GetString(1990478006)
            || name == StringTable.GetString(1990487481)) {
            flags = ElementFlags.Known;
        }
        return flags;
    }
    public override void WriteContent(ElementWriter writer) {
        try {
            if (!writer.Enter(this)) {
                return;
            }
            base.WriteContent(writer);
            SetWriter(writer);
            writer.Enter(StringTable.GetString(1990524616));
            string name = Name();
            if (!(name == StringTable.GetString(1990469789)) && name != null) {
                writer.ReportInvalidValue(name);
            }
            writer.Enter(StringTable.GetString(1990524646));
            // A null label gets only a missing report, because the value check below skips null. A
            // non-null label must match one of two allowed values.
            string label = Label();
            if (label == null) {
                writer.ReportMissing();
            }
            if (!(label == StringTable.GetString(1990483510)) && !(label == StringTable.GetString(1990483512)) && label != null) {
                writer.ReportInvalidValue(label);
            }
            writer.Enter(StringTable.GetString(1990488045));
            if (Unit() == null) {
                writer.ReportMissing();
            }
            writer.Enter(StringTable.GetString(1990499519));
            // Child elements are required. Each non-null item is written recursively with
            // WriteContent on the same writer, null items are skipped, and the count is taken once
            // before the loop.
            WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> elements = GetChildElements();
            if (elements == null) {
                writer.ReportMissing();
            }
            if (elements != null) {
                int count = elements.Count;
                try {
                    // ChildElements carries this element's writer only for the duration of the
                    // loop, and the finally detaches it even if the loop throws.
                    ChildElements.SetWriter(GetWriter());
                    for (int i = 0; i < count; i++) {
                        WebAlvetor.IG.Elements.Element element = elements[i];
                        if (element != null) {
                            element.WriteContent(writer);
                        }
                    }
                } finally {
                    ChildElements.SetWriter(null);
                }
            }
            writer.Enter(StringTable.GetString(1990469780));
            // Rules follow the same pattern, but each non-null GroupElement10 is written through
            // Write rather than WriteContent.
            WebAlvetor.IG.Elements.ArrayElement<GroupElement10> rules = GetChildRules();
            if (rules == null) {
                writer.ReportMissing();
            }
            if (rules != null) {
                int count = rules.Count;
                try {
                    ChildRules.SetWriter(GetWriter());
                    for (int i = 0; i < count; i++) {
                        GroupElement10 rule = rules[i];
                        if (rule != null) {
                            rule.Write(writer);
                        }
                    }
                } finally {
                    ChildRules.SetWriter(null);
                }
            }
            writer.Enter(StringTable.GetString(1990478006));
            // Group and Version are only read under their keys, so a null value is not reported.
            Group();
            writer.Enter(StringTable.GetString(1990487481));
            Version();
            return;
        } catch (System.Exception ex) {
            // An exception stops the walk at the failing field. It is reported with this element
            // and not rethrown, and the finally still detaches the writer and calls Leave.
            writer.ReportError(this, ex);
            return;
        } finally {
            SetWriter(null);
            writer.Leave(this);
        }
    }
    public string Name() {
        return GetNameValue(StringTable.GetString(1990524616));
    }
    public void Name(string value) {
        SetNameValue(StringTable.GetString(1990524616), value);
    }
    public string Label() {
        return GetNameValue(StringTable.GetString(1990524646));
    }
    public void Label(string value) {
        SetNameValue(StringTable.GetString(1990524646), value);
    }
    public string Unit() {
        return GetStringValue(StringTable.GetString(1990488045));
    }
    public void Unit(string value) {
        SetStringValue(StringTable.GetString(1990488045), value);
    }
    public string Group() {
        return GetStringValue(StringTable.GetString(1990478006));
    }
    public void Group(string value) {
        SetStringValue(StringTable.GetString(1990478006), value);
    }
    public string Version() {
        return GetStringValue(StringTable.GetString(1990487481));
    }
    public void Version(string value) {
        SetStringValue(StringTable.GetString(1990487481), value);
    }
    /// <summary>
    /// Drops both child arrays after the base reset.
    /// </summary>
    public override void ResetFields() {
        base.ResetFields();
        ChildElements = null;
        ChildRules = null;
    }
    /// <summary>
    /// Because this is a nested static class, its DocumentCache field is one slot shared by every
    /// ListElement2 instance.
    /// </summary>
    private static class DocumentHolder {
        public static WebAlvetor.IG.Elements.Element.ElementDefault DocumentCache;
    }
}
