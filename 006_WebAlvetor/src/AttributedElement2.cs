/// <summary>
/// Wraps a dictionary atom as a document element with three keyed values: a title and a description
/// read and written as strings, and a summary read and written as a name value. The atom-based
/// constructors throw ArgumentException unless initialization succeeds and the atom is a DictAtom.
/// Accept walks a ContentVisitor through the element, announcing the three keys in fixed order and
/// emitting title and description as operators when present. Its finally block always clears the
/// visitor and ends the element.
/// </summary>
internal class AttributedElement2 : WebAlvetor.IG.Elements.Element
{
    public AttributedElement2()
    {
    }
    public AttributedElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
    {
        // Initialize fails, and this constructor throws, when the base rejects the atom or the
        // atom is not a DictAtom.
        if (!Initialize(atom, owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public AttributedElement2(IndirectObject owner) : this()
    {
        if (!Initialize(owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned and Shared set atom ownership explicitly and any other mode leaves it unchanged; the
    /// document is always taken from e.
    /// </summary>
    public AttributedElement2(WebAlvetor.IG.Elements.Element e, CreateMode a = 0) : this()
    {
        if (a == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (a == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(e.GetDocument());
    }

    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
    {
        return base.Initialize(atom, owner) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(System.Collections.Generic.List<string> atoms)
    {
        base.CollectKeys(atoms);
        atoms.AddRange(new string[] { ManifestStrings.ResolveString(-42045496) });
    }

    public override ElementFlags GetKeyKind(string type)
    {
        ElementFlags result = base.GetKeyKind(type);
        // Keys the base already classifies keep the base kind; only unclassified keys are checked
        // against the three keys this element adds, each reported as Simple, and anything else
        // stays 0.
        if (result != 0)
        {
            return result;
        }

        if (type == ManifestStrings.ResolveString(-42045466))
        {
            result = ElementFlags.Simple;
        }
        else if (type == ManifestStrings.ResolveString(-42045496))
        {
            result = ElementFlags.Simple;
        }
        else if (type == ManifestStrings.ResolveString(-42059125))
        {
            result = ElementFlags.Simple;
        }
        return result;
    }

    public override void Accept(ContentVisitor context)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement is called and the visitor
            // is cleared even when BeginElement declines the element.
            if (!context.BeginElement(this))
            {
                return;
            }
            base.Accept(context);
            SetVisitor(context);
            context.BeginKey(ManifestStrings.ResolveString(-42045466));
            string title = GetTitle();
            // The title is emitted only when it is non-null and differs from one fixed string; the
            // description below is likewise skipped for two fixed strings or null.
            if (ManifestStrings.ResolveString(-42018307) != title
                && title != null)
            {
                context.ProcessOperator(title);
            }
            context.BeginKey(ManifestStrings.ResolveString(-42045496));
            string description = GetDescription();
            if (description == null)
            {
                context.BeginBlock();
            }
            if (ManifestStrings.ResolveString(-42021068) != description
                 && ManifestStrings.ResolveString(-42021118) != description
                 && description != null)
            {
                context.ProcessOperator(description);
            }

            context.BeginKey(ManifestStrings.ResolveString(-42059125));
            GetSummary();
        }
        catch (System.Exception exc)
        {
            // Exceptions are handed to the visitor rather than propagated, and the finally block
            // still ends the element.
            context.ReportError(this, exc);
        }
        finally
        {
            SetVisitor(null!);
            context.EndElement(this);
        }
    }

    public string GetTitle()
        => GetStringValue(ManifestStrings.ResolveString(-42045466));

    public void SetTitle(string b)
        => SetStringValue(ManifestStrings.ResolveString(-42045466), b);

    public string GetDescription()
        => GetStringValue(ManifestStrings.ResolveString(-42045496));

    public void SetDescription(string b)
        => SetStringValue(ManifestStrings.ResolveString(-42045496), b);

    public string GetSummary()
        => GetNameValue(ManifestStrings.ResolveString(-42059125));

    public void SetSummary(string b)
        => SetNameValue(ManifestStrings.ResolveString(-42059125), b);

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
