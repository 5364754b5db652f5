/// <summary>
/// Typed view over a dictionary atom holding a string label, an integer order and an integer index
/// under fixed keys. Construction throws ArgumentException when Initialize fails or the atom is not
/// a DictAtom. Only the order key is collected, while GetKeyKind also recognises the label and
/// index keys, all after base kinds. Accept reports any label other than null or one fixed value.
/// It opens a block for a missing order and reports an order below 1, such as 0. A null order fails
/// the lifted comparison and is not reported. Errors go to ReportError.
/// </summary>
internal sealed class LabelledElement
    : WebAlvetor.IG.Elements.Element
{
    public LabelledElement()
    {
    }

    public LabelledElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
        : this()
    {
        if (!this.Initialize(atom, owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public LabelledElement(IndirectObject owner)
        : this()
    {
        if (!this.Initialize(owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public LabelledElement(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Inherit)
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
        return base.Initialize(atom, owner) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(System.Collections.Generic.List<string> keys)
    {
        base.CollectKeys(keys);
        keys.Add(ManifestStrings.ResolveString(-42073366));
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42045466))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42073366))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42046231))
        {
            return ElementFlags.SupportsVisitRange;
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
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string label = this.GetLabel();
            if (!(label == ManifestStrings.ResolveString(-42022333)) && label != null)
            {
                visitor.ProcessOperator(label);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
            System.Nullable<int> order = this.GetOrder();
            if (!order.HasValue)
            {
                visitor.BeginBlock();
            }

            if (order < 1)
            {
                visitor.ProcessOperator(order.ToString());
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42046231));
            this.GetIndex();
        }
        catch (System.Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetLabel()
    {
        return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetLabel(string value)
    {
        this.SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public System.Nullable<int> GetOrder()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42073366));
    }

    public void SetOrder(System.Nullable<int> value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42073366), value);
    }

    public System.Nullable<int> GetIndex()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42046231));
    }

    public void SetIndex(System.Nullable<int> value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42046231), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
