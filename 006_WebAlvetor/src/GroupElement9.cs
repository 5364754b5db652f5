internal sealed partial class GroupElement9 : WebAlvetor.IG.Elements.Element {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<ResourceLinkElement> headerItems;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<ResourceLinkElement> footerItems;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<string> tags;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<GroupElement7> resources;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> decorations;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> overlays;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<ResourceLinkElement> bodyItems;
    public GroupElement9() {
    }
    /// <summary>
    /// Wraps an existing atom. Initialize fails, and an ArgumentException is thrown, when the base
    /// rejects it or the atom is not a DictAtom.
    /// </summary>
    public GroupElement9(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) : this() {
        if (!Initialize(atom, document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    /// <summary>
    /// Builds the element from the document alone and throws if Initialize(document) reports
    /// failure.
    /// </summary>
    public GroupElement9(IndirectObject document) : this() {
        if (!Initialize(document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Owned and Borrowed set atom ownership explicitly, while Default leaves whatever the base
    /// chose. The element is then bound to the parent's document.
    /// </summary>
    public GroupElement9(WebAlvetor.IG.Elements.Element parent, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed) {
            SetOwnsAtom(false);
        }
        AttachDocument(parent.GetDocument());
    }
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) {
        // The check is short-circuited, so the atom type is tested only after the base has
        // accepted the atom.
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        // A classification from the base takes precedence over the keys listed here.
        if (kind != ElementFlags.None) {
            return kind;
        }
        if (key != null) {
            // Ten keys are marked Known and one is marked Indirect. A null key, or any other key,
            // keeps the None returned by the base.
            if (key == ManifestStrings.ResolveString(-42008641)
                || key == ManifestStrings.ResolveString(-42010786)
                || key == ManifestStrings.ResolveString(-42020023)
                || key == ManifestStrings.ResolveString(-42023544)
                || key == ManifestStrings.ResolveString(-42023551)
                || key == ManifestStrings.ResolveString(-42018258)
                || key == ManifestStrings.ResolveString(-42071035)
                || key == ManifestStrings.ResolveString(-42019926)
                || key == ManifestStrings.ResolveString(-42019930)
                || key == ManifestStrings.ResolveString(-42019919)) {
                kind = ElementFlags.Known;
            } else if (key == ManifestStrings.ResolveString(-42020007)) {
                kind = ElementFlags.Indirect;
            }
        }
        return kind;
    }
    public override void Accept(ContentVisitor visitor) {
        try {
            // A false return ends the visit early, but the finally block below still clears the
            // visitor and calls EndElement.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            // Each key is announced with BeginKey before its value is read. Title and subtitle are
            // read with the visitor attached, but their values are discarded.
            visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
            GetTitle();
            visitor.BeginKey(ManifestStrings.ResolveString(-42010786));
            GetSubtitle();
            visitor.BeginKey(ManifestStrings.ResolveString(-42020023));
            string label = GetLabel();
            // The label reaches ProcessOperator only when it is non-null and equals none of three
            // resolved values.
            if (label != ManifestStrings.ResolveString(-42023544) && label != ManifestStrings.ResolveString(-42023551) && label != ManifestStrings.ResolveString(-42019968) && label != null) {
                visitor.ProcessOperator(label);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023544));
            WebAlvetor.IG.Elements.ArrayElement<ResourceLinkElement> headers = GetHeaderItems();
            if (headers != null) {
                // The count is taken once before the loop and null entries are skipped. The
                // array's visitor is cleared in finally even if a child throws. The same pattern
                // repeats for the footer, resource, decoration, overlay and body arrays.
                int count = headers.Count;
                try {
                    headerItems.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++) {
                        ResourceLinkElement item = headers[i];
                        if (item != null) {
                            item.Accept(visitor);
                        }
                    }
                } finally {
                    headerItems.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023551));
            WebAlvetor.IG.Elements.ArrayElement<ResourceLinkElement> footers = GetFooterItems();
            if (footers != null) {
                int count = footers.Count;
                try {
                    footerItems.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++) {
                        ResourceLinkElement item = footers[i];
                        if (item != null) {
                            item.Accept(visitor);
                        }
                    }
                } finally {
                    footerItems.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42071035));
            // Resource entries are GroupElement7 children, each of which runs its own Accept.
            WebAlvetor.IG.Elements.ArrayElement<GroupElement7> groups = GetResources();
            if (groups != null) {
                int count = groups.Count;
                try {
                    resources.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++) {
                        GroupElement7 group = groups[i];
                        if (group != null) {
                            group.Accept(visitor);
                        }
                    }
                } finally {
                    resources.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42019926));
            // Decorations and overlays hold plain elements, so each child dispatches to its own
            // Accept override.
            WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> decorationList = GetDecorations();
            if (decorationList != null) {
                int count = decorationList.Count;
                try {
                    decorations.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++) {
                        WebAlvetor.IG.Elements.Element element = decorationList[i];
                        if (element != null) {
                            element.Accept(visitor);
                        }
                    }
                } finally {
                    decorations.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42019930));
            string description = GetDescription();
            // The description is treated like the label, but with two excluded values.
            if (description != ManifestStrings.ResolveString(-42019952) && description != ManifestStrings.ResolveString(-42019869) && description != null) {
                visitor.ProcessOperator(description);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42019919));
            WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> overlayList = GetOverlays();
            if (overlayList != null) {
                int count = overlayList.Count;
                try {
                    overlays.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++) {
                        WebAlvetor.IG.Elements.Element element = overlayList[i];
                        if (element != null) {
                            element.Accept(visitor);
                        }
                    }
                } finally {
                    overlays.SetVisitor(null);
                }
            }
            // The key that GetKeyKind classifies as Indirect is visited last.
            visitor.BeginKey(ManifestStrings.ResolveString(-42020007));
            WebAlvetor.IG.Elements.ArrayElement<ResourceLinkElement> bodyList = GetBodyItems();
            if (bodyList != null) {
                int count = bodyList.Count;
                try {
                    bodyItems.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++) {
                        ResourceLinkElement item = bodyList[i];
                        if (item != null) {
                            item.Accept(visitor);
                        }
                    }
                } finally {
                    bodyItems.SetVisitor(null);
                }
            }
        } catch (System.Exception ex) {
            // Any failure is reported against this element and swallowed, so keys after the
            // failing one are not visited.
            visitor.ReportError(this, ex);
        } finally {
            // The visitor is detached before EndElement, so the element no longer refers to the
            // visitor once the visit closes.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public string GetTitle() {
        // Title and subtitle go through name values, whereas label and description go through
        // string values.
        return GetNameValue(ManifestStrings.ResolveString(-42008641));
    }
    public void SetTitle(string value) {
        SetNameValue(ManifestStrings.ResolveString(-42008641), value);
    }
    public string GetSubtitle() {
        return GetNameValue(ManifestStrings.ResolveString(-42010786));
    }
    public void SetSubtitle(string value) {
        SetNameValue(ManifestStrings.ResolveString(-42010786), value);
    }
    public string GetLabel() {
        return GetStringValue(ManifestStrings.ResolveString(-42020023));
    }
    public void SetLabel(string value) {
        SetStringValue(ManifestStrings.ResolveString(-42020023), value);
    }
    public string GetDescription() {
        return GetStringValue(ManifestStrings.ResolveString(-42019930));
    }
    public void SetDescription(string value) {
        SetStringValue(ManifestStrings.ResolveString(-42019930), value);
    }
    public override void ResetElements() {
        // Every cached array wrapper is dropped after the base reset, so none of them still wraps
        // the previous atom.
        base.ResetElements();
        headerItems = null;
        footerItems = null;
        tags = null;
        resources = null;
        decorations = null;
        overlays = null;
        bodyItems = null;
    }
    private static class DefaultHolder {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Default;
    }
}
