using System.Collections.Generic;
/// <summary>
/// An element with one target key plus two name-valued keys.
/// </summary>
internal sealed class TextElement2 : GroupElement17
{
    public TextElement2()
    {
    }
    public TextElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this()
    {
        if (!Initialize(atom, reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public TextElement2(IndirectObject reference) : this()
    {
        if (!Initialize(reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public TextElement2(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) : this()
    {
        if (mode == (CreateMode)1)
        {
            SetOwnsAtom(true);
        }
        if (mode == (CreateMode)2)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    internal override void CollectKeys(System.Collections.Generic.List<string> keys)
    {
        base.CollectKeys(keys);
        // Only the target key is collected, but GetKeyKind also classifies the two name keys.
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42045496) });
    }
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045496)
            || key == ManifestStrings.ResolveString(-42055035)
            || key == ManifestStrings.ResolveString(-42026598))
        {
            kind = (ElementFlags)1;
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
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            string target = GetTarget();
            if (target == null)
            {
                visitor.BeginBlock();
            }
            // The fixed default target is skipped; only other values reach ProcessOperator.
            if (!(target == ManifestStrings.ResolveString(-42021096)) && target != null)
            {
                visitor.ProcessOperator(target);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
            // The name values are read and discarded, so the visitor sees only their keys.
            GetName21();
            visitor.BeginKey(ManifestStrings.ResolveString(-42026598));
            GetNote();
            return;
        }
        catch (System.Exception exception)
        {
            visitor.ReportError(this, exception);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public string GetName21()
    {
        // Stored as a name value rather than a string value.
        return GetNameValue(ManifestStrings.ResolveString(-42055035));
    }
    public void SetName(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42055035), value);
    }
    public string GetNote()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42026598));
    }
    public void SetNote(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42026598), value);
    }
    public override void ResetElements()
    {
        base.ResetElements();
    }
}
