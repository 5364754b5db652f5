internal sealed partial class LayoutElement6 : WebAlvetor.IG.Elements.Element {
    /// <summary>
    /// Static slot for one ElementDefault shared by every LayoutElement6 instance.
    /// </summary>
    private static class ElementCache {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Cached;
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<string> NameValues;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<ContentElement7> ChildElements;

    public LayoutElement6() {
    }

    /// <summary>
    /// Throws ArgumentException when Accepts rejects the atom. The override below also requires the
    /// resolved atom to be a dictionary.
    /// </summary>
    public LayoutElement6(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
        if (!Accepts(atom, context)) {
            throw new System.ArgumentException(StringTable.GetString(1990498551));
        }
    }

    public LayoutElement6(ParseContext context) : this() {
        if (!Accepts(context)) {
            throw new System.ArgumentException(StringTable.GetString(1990500139));
        }
    }

    /// <summary>
    /// MustWriteFull forces indirect storage and FullyInlined forces inline; SetIndirect runs
    /// before Load reads the source's atom. DefaultMustWrite changes nothing.
    /// </summary>
    public LayoutElement6(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.DefaultMustWrite) : this() {
        if (mode == InitMode.MustWriteFull) {
            SetIndirect(true);
        }
        if (mode == InitMode.FullyInlined) {
            SetIndirect(false);
        }
        Load(source.GetAtom());
    }

    public override bool Accepts(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
        // Check that the source dictionary is a dictionary.
        return base.Accepts(atom, context) && GetResolvedAtom() is AtomDictionary;
    }

    /// <summary>
    /// Appends the six attribute names after the base ones, in the same order Serialize visits
    /// them.
    /// </summary>
    internal override void AddAttributeNames(System.Collections.Generic.List<string> names) {
        base.AddAttributeNames(names);
        names.AddRange(new string[] {
            StringTable.GetString(1990483444),
            StringTable.GetString(1990475972),
            StringTable.GetString(1990475984),
            StringTable.GetString(1990476001),
            StringTable.GetString(1990476017),
            StringTable.GetString(1990477571),
        });
    }

    public override ElementFlags LookupFlags(string name) {
        // A nonzero base flag wins. Each of the six names registered in AddAttributeNames maps to
        // MustWrite, and any other name returns 0.
        ElementFlags flags = base.LookupFlags(name);
        if (flags != 0) {
            return flags;
        }
        if (name == StringTable.GetString(1990483444)) {
            return ElementFlags.MustWrite;
        }
        if (name == StringTable.GetString(1990475972)) {
            return ElementFlags.MustWrite;
        }
        if (name == StringTable.GetString(1990475984)) {
            return ElementFlags.MustWrite;
        }
        if (name == StringTable.GetString(1990476001)) {
            return ElementFlags.MustWrite;
        }
        if (name == StringTable.GetString(1990476017)) {
            return ElementFlags.MustWrite;
        }
        if (name == StringTable.GetString(1990477571)) {
            return ElementFlags.MustWrite;
        }
        return flags;
    }

    public override void Serialize(ElementWriter writer) {
        try {
            // A refused Begin still passes through finally, so the writer is cleared and Leave is
            // called.
            if (!writer.Begin(this)) {
                return;
            }

            base.Serialize(writer);
            SetWriter(writer);
            // Each attribute is opened with Begin and then read through its getter, following the
            // order of AddAttributeNames.
            writer.Begin(StringTable.GetString(1990483444));
            GetStyleName();
            writer.Begin(StringTable.GetString(1990475972));
            {
                System.Collections.Generic.IList<string> names = GetNameValues();
                if (names != null) {
                    int count = names.Count;
                    try {
                        // Each name is read by index while NameValues holds the writer; finally
                        // detaches it even if a read throws.
                        NameValues.SetWriter(GetWriter());
                        for (int i = 0; i < count; i++) {
                            _ = names[i];
                        }
                    } finally {
                        NameValues.SetWriter(null);
                    }
                }
            }
            writer.Begin(StringTable.GetString(1990475984));
            GetStyleId();
            writer.Begin(StringTable.GetString(1990476001));
            GetStyleParent();
            writer.Begin(StringTable.GetString(1990476017));
            GetStyleLink();
            writer.Begin(StringTable.GetString(1990477571));
            {
                WebAlvetor.IG.Elements.ArrayElement<ContentElement7> children = GetChildElements();
                if (children != null) {
                    int count = children.Count;
                    try {
                        // Children serialize with the same writer. Null entries are skipped, and
                        // ChildElements is detached in finally.
                        ChildElements.SetWriter(GetWriter());
                        for (int j = 0; j < count; j++) {
                            ContentElement7 child = children[j];
                            if (child != null) {
                                child.Serialize(writer);
                            }
                        }
                    } finally {
                        ChildElements.SetWriter(null);
                    }
                }
            }
        } catch (System.Exception exp) {
            // Failures are reported to the writer rather than thrown to the caller.
            writer.ReportError(this, exp);
        } finally {
            SetWriter(null);
            writer.Leave(this);
        }
    }

    #region Common properties
    /// <summary>
    /// Each getter and setter pair below uses the same key as its entry in LookupFlags.
    /// </summary>
    public string GetStyleName() {
        return GetString(StringTable.GetString(1990483444));
    }

    public void SetStyleName(string value) {
        SetString(StringTable.GetString(1990483444), value);
    }

    public string GetStyleId() {
        return GetString(StringTable.GetString(1990475984));
    }

    public void SetStyleId(string value) {
        SetString(StringTable.GetString(1990475984), value);
    }

    public string GetStyleParent() {
        return GetString(StringTable.GetString(1990476001));
    }

    public void SetStyleParent(string value) {
        SetString(StringTable.GetString(1990476001), value);
    }

    public string GetStyleLink() {
        return GetString(StringTable.GetString(1990476017));
    }

    public void SetStyleLink(string value) {
        SetString(StringTable.GetString(1990476017), value);
    }
    #endregion

    /// <summary>
    /// Base state is released first, then both cached arrays are dropped.
    /// </summary>
    public override void Release() {
        base.Release();
        NameValues = null;
        ChildElements = null;
    }
}
