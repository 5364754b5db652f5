using System.Collections.Generic;
internal sealed partial class ItemListElement2 : CaptionElement3
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Content;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<CompositeElement> Items;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TypedArrayElement Extra;
    public ItemListElement2()
    {
        SetOwnsAtom(true);
    }
    public ItemListElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this()
    {
        if (!Initialize(atom, reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public ItemListElement2(IndirectObject reference) : this()
    {
        if (!Initialize(reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public ItemListElement2(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) : this()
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
        // The last key checked in GetKeyKind is not in this list, so it is classified but not
        // collected.
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42045466), ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42073311), ManifestStrings.ResolveString(-42022160), ManifestStrings.ResolveString(-42031242) });
    }
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }
        // Six keys get kind 1, which is one more than CollectKeys adds.
        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42070989)
            || key == ManifestStrings.ResolveString(-42073311)
            || key == ManifestStrings.ResolveString(-42022160)
            || key == ManifestStrings.ResolveString(-42031242)
            || key == ManifestStrings.ResolveString(-42031258))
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
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = GetText();
            // A missing text value opens a block instead of being processed.
            if (text == null)
            {
                visitor.BeginBlock();
            }
            // The fixed default value is skipped, so only values that differ from it reach
            // ProcessOperator.
            if (!(text == ManifestStrings.ResolveString(-42072043)) && text != null)
            {
                visitor.ProcessOperator(text);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string label = GetLabel();
            if (label == null)
            {
                visitor.BeginBlock();
            }
            // The fixed default value is skipped, so only values that differ from it reach
            // ProcessOperator.
            if (!(label == ManifestStrings.ResolveString(-42022510)) && label != null)
            {
                visitor.ProcessOperator(label);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073311));
            // Only the absence of the source is reported; its value is never passed to the
            // visitor.
            if (GetSource() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42022160));
            WebAlvetor.IG.Elements.Element content = GetContent();
            // The name text is read and discarded. The content is visited whether or not it is a
            // name.
            if (content != null && (!((content.GetAtom() is NameAtom) == false)))
            {
                _ = ((NameAtom)content.GetAtom()).Text;
            }
            if (content != null && content != null)
            {
                content.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031242));
            WebAlvetor.IG.Elements.ArrayElement<CompositeElement> items = GetItems();
            // A missing item list opens a block instead of being walked.
            if (items == null)
            {
                visitor.BeginBlock();
            }
            if (items != null)
            {
                // The count is read once, so items added during the visit are not walked.
                int count = items.Count;
                try
                {
                    // The visitor is set on the cached Items field, while the loop walks the list
                    // returned by GetItems(). The finally block clears the visitor even if an item
                    // throws.
                    Items.SetVisitor(GetVisitor());
                    for (int index = 0; index < count; index++)
                    {
                        CompositeElement item = items[index];
                        if (item != null)
                        {
                            item.Accept(visitor);
                        }
                    }
                }
                finally
                {
                    Items.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031258));
            TypedArrayElement extra = GetExtra();
            if (extra != null)
            {
                // A direct (non-referenced) extra array ends the current block before it is
                // visited.
                if (extra.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                extra.Accept(visitor);
            }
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
    public string GetLabel()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42070989));
    }
    public void SetLabel(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }
    public string GetSource()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42073311));
    }
    public void SetSource(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42073311), value);
    }
    public override void ResetElements()
    {
        base.ResetElements();
        Content = null;
        Items = null;
        Extra = null;
    }
    private static class TemplateHolder
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Template;
    }
}
