/*
 * Extends NamedIndexedElement with a title, integer width and height, and a single child element,
 * and reads a name and an index through base accessors. Accept visits six keys in a fixed order,
 * forwarding the name, a non-default index and the child's name text to ProcessOperator, sending
 * BeginBlock for missing index, width or height values, and then letting the child accept the same
 * visitor. Constructors bind to an atom or indirect object and throw on failure, or attach to
 * another element's document, and ResetElements drops the cached child.
 */
#pragma warning disable IDE1006, IDE0090, IDE0150, IDE0220, IDE0060, IDE0079, SX0403, CS0109, CA2211, CA1822, CA1805, CA1416, CA5390, CA5379, CA1512, CA1065, CS0028, SX0508

#pragma warning disable IDE0079, CS1591, IDE0130, CS0108
#nullable enable

internal sealed partial class SourceBlock : NamedIndexedElement
{
    /// <summary>
    /// Cached child element, cleared by ResetElements.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element ChildElement;

    public SourceBlock()
    {
    }

    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom and indirect object.
    /// </summary>
    public SourceBlock(WebAlvetor.IG.Atoms.Atom atom, IndirectObject obj) : this()
    {
        if (!Initialize(atom, obj))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public SourceBlock(IndirectObject obj) : this()
    {
        if (!Initialize(obj))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Mode 1 marks the atom owned and mode 2 not owned; element must be non-null because its
    /// document is read.
    /// </summary>
    public SourceBlock(WebAlvetor.IG.Elements.Element element, CreateMode mode = 0) : this()
    {
        if (mode == (CreateMode)1)
        {
            SetOwnsAtom(true);
        }

        if (mode == (CreateMode)2)
        {
            SetOwnsAtom(false);
        }

        AttachDocument(element.GetDocument());
    }

    /// <summary>
    /// Adds three of the six keys that Accept visits to the base key list.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange([ManifestStrings.ResolveString(-42020882), ManifestStrings.ResolveString(-42031175), ManifestStrings.ResolveString(-42031221)]);
    }

    /// <summary>
    /// Base kinds win; the six keys Accept visits otherwise get kind 1, and other keys keep 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42020882)
            || key == ManifestStrings.ResolveString(-42031227)
            || key == ManifestStrings.ResolveString(-42031175)
            || key == ManifestStrings.ResolveString(-42031221)
            || key == ManifestStrings.ResolveString(-42031128))
        {
            kind = (ElementFlags)1;
        }

        return kind;
    }

    /// <summary>
    /// EndElement runs from finally even after the early return when BeginElement declines, and
    /// exceptions are handed to ReportError.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string name = GetName4();
            // The name is forwarded only when it is non-null and differs from one resolved value.
            if (name != ManifestStrings.ResolveString(-42023521) && name != null)
            {
                visitor.ProcessOperator(name);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42020882));
            System.Nullable<int> index = GetIndex();
            // A missing index triggers BeginBlock; a present index is forwarded as text unless it
            // equals 10, so index 3 sends "3" and index 10 sends nothing.
            if (!index.HasValue)
            {
                visitor.BeginBlock();
            }

            if (index.HasValue && index.GetValueOrDefault() != 10)
            {
                visitor.ProcessOperator(index.ToString());
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42031227));
            GetTitle();
            visitor.BeginKey(ManifestStrings.ResolveString(-42031175));
            // Width and height send BeginBlock only when absent; present values are not forwarded.
            if (!GetWidth().HasValue)
            {
                visitor.BeginBlock();
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42031221));
            if (!GetHeight().HasValue)
            {
                visitor.BeginBlock();
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42031128));
            WebAlvetor.IG.Elements.Element child = GetChildElement();
            // The child's name text is forwarded only when the child's atom is a NameAtom and the
            // text is non-null and differs from one resolved value; the child then accepts the
            // visitor whatever its atom type.
            if (child != null && child.GetAtom() is NameAtom nameAtom)
            {
                string text = nameAtom.Text;
                if (text != ManifestStrings.ResolveString(-42073155) && text != null)
                {
                    visitor.ProcessOperator(text);
                }
            }

            if (child != null)
            {
                child.Accept(visitor);
            }
        }
        catch (System.Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetTitle()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42031227));
    }

    public void SetTitle(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42031227), value);
    }

    /// <summary>
    /// Width and height are read and written as nullable integers under their own keys; null means
    /// no value is stored.
    /// </summary>
    public System.Nullable<int> GetWidth()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42031175));
    }

    public void SetWidth(System.Nullable<int> value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42031175), value);
    }

    public System.Nullable<int> GetHeight()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42031221));
    }

    public void SetHeight(System.Nullable<int> value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42031221), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        ChildElement = null;
    }

    /// <summary>
    /// Private static holder with one factory field shared by every SourceBlock instance.
    /// </summary>
    private static class SharedDescriptorHolder
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Descriptor;
    }
}
#nullable restore
#pragma warning restore CS1591, IDE0130, CS0108
