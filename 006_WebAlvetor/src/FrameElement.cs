internal sealed partial class FrameElement
    : WebAlvetor.IG.Elements.Element
{
    public FrameElement()
    {
        // A frame owns its atom from construction, so CreateMode.Inherit in the element
        // constructor keeps ownership on.
        this.SetOwnsAtom(true);
    }

    /// <summary>
    /// Wraps an existing atom; throws ArgumentException unless Initialize succeeds and the owning
    /// object is a StreamObject.
    /// </summary>
    public FrameElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
        : this()
    {
        if (!this.Initialize(atom, owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    /// <summary>
    /// Builds the frame for an owner object; a failed Initialize becomes ArgumentException.
    /// </summary>
    public FrameElement(IndirectObject owner)
        : this()
    {
        if (!this.Initialize(owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public FrameElement(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Inherit)
        : this()
    {
        // The ownership flags run after the default constructor set ownership to true, so only
        // False changes it.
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

    protected override void AttachDocument(IndirectObject document)
    {
        // Attaching creates a new StreamObject in the given document's object soup and initializes
        // on it, so the frame never shares the source element's object.
        this.Initialize(new StreamObject(document.ObjectSoup));
    }

    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
    {
        // Valid only when the owning object is a StreamObject, rather than checking for a
        // dictionary atom.
        return base.Initialize(atom, owner) && this.GetOwningDocument() is StreamObject;
    }

    internal override void CollectKeys(System.Collections.Generic.List<string> keys)
    {
        base.CollectKeys(keys);
        // Four keys are collected; a fifth is recognised only by GetKeyKind.
        keys.Add(ManifestStrings.ResolveString(-42021604));
        keys.Add(ManifestStrings.ResolveString(-42021522));
        keys.Add(ManifestStrings.ResolveString(-42021512));
        keys.Add(ManifestStrings.ResolveString(-42070989));
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }

        // After the base, the bound settings element is asked, so its nonzero kinds take priority
        // over this class's own keys.
        TypedArrayElement settings = this.GetParentSettings();
        if (settings != null)
        {
            kind = settings.GetKeyKind(key);
            if (kind != 0)
            {
                return kind;
            }
        }

        // The three page keys allow range visits, the filter key a plain visit and the last key an
        // action. Unknown keys return zero.
        if (key == ManifestStrings.ResolveString(-42021604))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42021522))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42021512))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42070989))
        {
            return ElementFlags.SupportsVisit;
        }

        if (key == ManifestStrings.ResolveString(-42073780))
        {
            return ElementFlags.SupportsAction;
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            this.SetVisitor(visitor);
            TypedArrayElement settings = this.GetParentSettings();
            // Settings are visited first; without them a block is opened in their place.
            if (settings != null)
            {
                settings.Accept(visitor);
            }

            if (settings == null)
            {
                visitor.BeginBlock();
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42021604));
            this.GetStartPage();
            visitor.BeginKey(ManifestStrings.ResolveString(-42021522));
            this.GetEndPage();
            visitor.BeginKey(ManifestStrings.ResolveString(-42021512));
            this.GetPageStep();
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string filter = this.GetFilter();
            // A null filter, or one equal to any of three fixed names, passes silently. Any other
            // value is reported to the visitor as an operator.
            if (!(filter == ManifestStrings.ResolveString(-42021558)) && !(filter == ManifestStrings.ResolveString(-42021561)) && !(filter == ManifestStrings.ResolveString(-42021461)) && filter != null)
            {
                visitor.ProcessOperator(filter);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42073780));
            UriAction action = this.GetUriAction();
            if (action != null)
            {
                // An action without a reference first gets EndBlock on the stored visitor, then is
                // visited.
                if (action.GetReference() == null)
                {
                    if (this.GetVisitor() != null)
                    {
                        this.GetVisitor().EndBlock();
                    }
                }

                action.Accept(visitor);
            }
        }
        catch (System.Exception ex)
        {
            // Exceptions are reported to the visitor; finally clears the stored visitor and ends
            // the element.
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public TypedArrayElement GetParentSettings()
    {
        // The parent settings are the base class's binding element, typed as TypedArrayElement.
        return this.GetBindingElement();
    }

    public System.Nullable<int> GetStartPage()
    {
        // Start page, end page and page step are nullable integers, each under its own key, with
        // matching setters.
        return this.GetIntValue(ManifestStrings.ResolveString(-42021604));
    }

    public void SetStartPage(System.Nullable<int> value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42021604), value);
    }

    public System.Nullable<int> GetEndPage()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42021522));
    }

    public void SetEndPage(System.Nullable<int> value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42021522), value);
    }

    public System.Nullable<int> GetPageStep()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42021512));
    }

    public void SetPageStep(System.Nullable<int> value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42021512), value);
    }

    public string GetFilter()
    {
        // The filter is stored as a string; Accept compares it against the fixed names.
        return this.GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetFilter(string value)
    {
        this.SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
