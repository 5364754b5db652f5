internal sealed partial class ElementList : FormField {
    /// <summary>
    /// Static slot for one ElementDefault shared by every ElementList instance.
    /// </summary>
    private static class ListCache {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Cached;
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Items;

    public ElementList() {
    }

    /// <summary>
    /// Throws ArgumentException when Accepts rejects the atom in this context, so any instance
    /// built this way has passed Accepts.
    /// </summary>
    public ElementList(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
        if (!Accepts(atom, context)) {
            throw new System.ArgumentException(StringTable.GetString(1990498551));
        }
    }

    public ElementList(ParseContext context) : this() {
        if (!Accepts(context)) {
            throw new System.ArgumentException(StringTable.GetString(1990500139));
        }
    }

    /// <summary>
    /// MustWriteFull forces indirect storage and FullyInlined forces inline, both before Load reads
    /// the source's atom. DefaultMustWrite leaves the inherited setting.
    /// </summary>
    public ElementList(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.DefaultMustWrite) : this() {
        if (mode == InitMode.MustWriteFull) {
            SetIndirect(true);
        }
        if (mode == InitMode.FullyInlined) {
            SetIndirect(false);
        }
        Load(source.GetAtom());
    }

    /// <summary>
    /// Appends two keys after the base class keys, so the base keys come first.
    /// </summary>
    internal override void AddKeys(System.Collections.Generic.List<string> keys) {
        base.AddKeys(keys);
        keys.AddRange(new string[] {
            StringTable.GetString(1990524646),
            StringTable.GetString(1990474204),
        });
    }

    public override ElementFlags GetNodeType(string name) {
        // A nonzero base flag wins. Otherwise each of the three names below maps to Baseline, and
        // any other name returns 0.
        ElementFlags flags = base.GetNodeType(name);
        if (flags != 0) {
            return flags;
        }
        if (name == StringTable.GetString(1990524646)) {
            return ElementFlags.Baseline;
        }

        if (name == StringTable.GetString(1990474204)) {
            return ElementFlags.Baseline;
        }

        if (name == StringTable.GetString(1990474208)) {
            return ElementFlags.Baseline;
        }

        return flags;
    }

    public override void Write(ElementWriter writer) {
        try {
            // A refused Begin returns at once, but the finally block still clears the writer and
            // calls Leave.
            if (!writer.Begin(this)) {
                return;
            }

            base.Write(writer);
            SetWriter(writer);
            writer.Begin(StringTable.GetString(1990524646));
            {
                string kind = GetKind();
                if (kind == null) {
                    writer.WriteNull();
                }
                // A non-null kind is written unless it equals this one string, in which case
                // nothing is written for it.
                if (kind != StringTable.GetString(1990499961)) {
                    if (kind != null) {
                        writer.WriteString(kind);
                    }
                }
            }
            writer.Begin(StringTable.GetString(1990474204));
            {
                WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> items = GetItems();
                if (items == null) {
                    writer.WriteNull();
                }
                if (items != null) {
                    int count = items.Count;
                    // The writer is attached to Items only for this loop and detached in finally,
                    // even if an item throws. Null entries are skipped.
                    try {
                        Items.SetWriter(GetWriter());
                        for (int i = 0; i < count; i++) {
                            WebAlvetor.IG.Elements.Element item = items[i];
                            if (item != null) {
                                item.Write(writer);
                            }
                        }
                    } finally {
                        Items.SetWriter(null);
                    }
                }
            }
            writer.Begin(StringTable.GetString(1990474208));
            GetEnabled();
        } catch (System.Exception exp) {
            writer.ReportError(this, exp);
        } finally {
            SetWriter(null);
            writer.Leave(this);
        }
    }

    #region Common properties
    /// <summary>
    /// Nullable bool stored under the same key that GetNodeType maps to Baseline.
    /// </summary>
    public System.Nullable<bool> GetEnabled() {
        return GetBool(StringTable.GetString(1990474208));
    }

    public void SetEnabled(System.Nullable<bool> value) {
        SetBool(StringTable.GetString(1990474208), value);
    }
    #endregion

    /// <summary>
    /// Base state is reset first, then the item array is dropped.
    /// </summary>
    public override void Reset() {
        base.Reset();
        Items = null;
    }
}
