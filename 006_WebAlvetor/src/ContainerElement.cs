internal sealed partial class ContainerElement
    : WebAlvetor.IG.Elements.Element
{
    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    protected WebAlvetor.IG.Elements.Element parentElement;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    protected ImageOverlayElement sourceRef;

    public ContainerElement()
    {
    }

    /// <summary>
    /// Wraps an existing atom; throws ArgumentException when Initialize rejects it, for example
    /// when the atom is not a dictionary.
    /// </summary>
    public ContainerElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
        : this()
    {
        if (!this.Initialize(atom, owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    /// <summary>
    /// Builds the element for an owner object; a false result from Initialize becomes
    /// ArgumentException.
    /// </summary>
    public ContainerElement(IndirectObject owner)
        : this()
    {
        if (!this.Initialize(owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Inherit leaves atom ownership as the base sets it, while True or False forces it. Only the
    /// other element's document is taken, not its content.
    /// </summary>
    public ContainerElement(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Inherit)
        : this()
    {
        if (mode == CreateMode.True)
        {
            this.SetOwnsAtom(true);
        }

        if (mode == CreateMode.False)
        {
            this.SetOwnsAtom(false);
        }

        this.AttachDocument(element.GetDocument());
    }

    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
    {
        // Base initialization must succeed and the atom must be a DictAtom; a failure of either
        // makes the constructors throw.
        return base.Initialize(atom, owner) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(System.Collections.Generic.List<string> keys)
    {
        base.CollectKeys(keys);
        // Only the first of this class's keys is collected; the other keys are recognised by
        // GetKeyKind alone.
        keys.Add(ManifestStrings.ResolveString(-42029129));
    }

    public override ElementFlags GetKeyKind(string key)
    {
        // A nonzero base kind wins before this class's keys are checked. Each of the five keys
        // below reports SupportsVisitRange, and an unknown key returns zero.
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42029129))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42009449))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42055399))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42045496))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42070798))
        {
            return ElementFlags.SupportsVisitRange;
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // If the visitor declines the element, the finally block still clears the stored
            // visitor and calls EndElement.
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            // The visitor is stored on the element for the rest of the walk so nested reads can
            // reach it; finally resets it to null.
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42029129));
            WebAlvetor.IG.Elements.Element parent = this.GetParent();
            if (parent != null && parent.GetAtom() is StringAtom)
            {
                _ = ((StringAtom)parent.GetAtom()).Text;
            }

            if (parent != null)
            {
                // Each key is announced with BeginKey before its value is read or visited, so the
                // visitor attributes nested output to that key.
                parent.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42009449));
            this.GetName2();
            visitor.BeginKey(ManifestStrings.ResolveString(-42055399));
            this.GetDescription();
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            this.GetPosition();
            visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
            ImageOverlayElement source = this.GetSource();
            if (source != null)
            {
                // A source without a reference first gets EndBlock on the stored visitor, and is
                // then visited like any other source.
                if (source.GetReference() == null)
                {
                    if (this.GetVisitor() != null)
                    {
                        this.GetVisitor().EndBlock();
                    }
                }

                source.Accept(visitor);
            }
        }
        catch (System.Exception ex)
        {
            // Exceptions during the walk are reported to the visitor and not rethrown.
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetName2()
    {
        // The name and description are stored as name values and the position as a nullable
        // integer, each under its own fixed key.
        return this.GetNameValue(ManifestStrings.ResolveString(-42009449));
    }

    public void SetName(string value)
    {
        this.SetNameValue(ManifestStrings.ResolveString(-42009449), value);
    }

    public string GetDescription()
    {
        return this.GetNameValue(ManifestStrings.ResolveString(-42055399));
    }

    public void SetDescription(string value)
    {
        this.SetNameValue(ManifestStrings.ResolveString(-42055399), value);
    }

    public System.Nullable<int> GetPosition()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42045496));
    }

    public void SetPosition(System.Nullable<int> value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42045496), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Drops the cached parent and source elements after the base caches are reset.
        this.parentElement = null;
        this.sourceRef = null;
    }

    private static class ChildDescriptorHolder
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Descriptor;
    }
}
