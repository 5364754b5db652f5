/// <summary>
/// Builds an Annotation2 whose target string is treated as a URL if it starts with any of three
/// prefixes, ignoring case, or otherwise as a file path. The public constructors hang a tree of
/// nodes under one ObjectGroupElement root: a rectangle, an action that either names the URL or
/// embeds the file, a field carrying that action, a holder for the field, and a group added to the
/// root's additional-actions container. The handle-based constructor only attaches a fresh root.
/// </summary>
internal sealed class LinkBlock : Annotation2 {
    private ObjectGroupElement root;
    public LinkBlock(Document2 document, XRect2 rect, string target) : this(document, rect, target, null) {
    }
    public LinkBlock(Document2 document, XRect2 rect, string target, string name) : base(document, ManifestStrings.ResolveString(-42370528)) {
        GoToAction action;
        SignatureFieldNode field;
        GroupElement2 group;
        int end;
        HeaderFooterElement2 holder;
        System.IO.FileInfo file;
        // This one test decides both where name is cut and which action branch runs below.
        bool isUrl = target.StartsWith(ManifestStrings.ResolveString(-42375681), System.StringComparison.OrdinalIgnoreCase) || target.StartsWith(ManifestStrings.ResolveString(-42375735), System.StringComparison.OrdinalIgnoreCase) || target.StartsWith(ManifestStrings.ResolveString(-42375720), System.StringComparison.OrdinalIgnoreCase);
        if (name == null) {
            // end is the cutoff passed to ExtractName. For a URL it is the first '?' or '#', for
            // example 15 when '?' sits at index 15. For a path, or a URL with neither character,
            // it is the full length.
            end = -1;
            if (isUrl) {
                end = target.IndexOfAny(new char[]{'?', '#'});
            }
            if (end < 0) {
                end = target.Length;
            }
            name = Annotation2.ExtractName(target, end);
            if (name == null) {
                // Thrown before any node exists, so a failed name leaves no partial tree.
                throw new System.NotSupportedException(ManifestStrings.ResolveString(-42370549));
            }
        }
        // The root must be set first, because every node below is created against Root().
        SetRoot(new ObjectGroupElement(this));
        Root().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
        action = new GoToAction(Root(), CreateMode.Direct);
        action.SetTypeName(ManifestStrings.ResolveString(-42022250));
        if (isUrl) {
            action.SetTarget(ManifestStrings.ResolveString(-42073020));
            action.SetTitle(target);
        } else {
            // For a file, FileInfo supplies the bare file name as title and description, and the
            // file's content goes through CreateEmbeddedFile into a direct slot.
            file = new System.IO.FileInfo(target);
            action.SetTitle(file.Name);
            action.SetDescription(file.Name);
            action.SetSlot(new SlotElement(Root(), CreateMode.Direct));
            action.GetSlot().SetContent(CreateEmbeddedFile(file));
        }
        field = new SignatureFieldNode(Root(), CreateMode.Indirect);
        field.SetDescription(ManifestStrings.ResolveString(-42021068));
        field.SetProperties(new PropertyElement2(Root(), CreateMode.Direct));
        field.GetProperties().SetDescription(ManifestStrings.ResolveString(-42370458));
        field.SetFieldName(name);
        field.SetAction(action);
        holder = new HeaderFooterElement2(Root(), CreateMode.Indirect);
        holder.SetTitle(ManifestStrings.ResolveString(-42021036));
        holder.SetField(field);
        // Priority 4, with Root as parent and the holder as content; this group is the only entry
        // in the newly created container.
        group = new GroupElement2(Root(), CreateMode.Indirect);
        group.SetKind(ManifestStrings.ResolveString(-42070201));
        group.SetPriority(new System.Nullable<int>(4));
        group.SetParent(Root());
        group.SetContent(holder);
        Root().SetAdditionalActions(new ContainerElement19(Root(), CreateMode.Direct));
        Root().GetAdditionalActions().Add(group);
    }
    /// <summary>
    /// Wraps existing native state: no rectangle, action or group is built here.
    /// </summary>
    internal LinkBlock(NativeThingHandle handle, ObjectCollection objects) : base(handle, objects) {
        SetRoot(new ObjectGroupElement(this));
    }
    public ObjectGroupElement Root() {
        return root;
    }
    private void SetRoot(ObjectGroupElement value) {
        root = value;
    }
}
