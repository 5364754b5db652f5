internal partial class DoubleArrayElement
    : WebAlvetor.IG.Elements.Element
{
    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    protected ColorSpaceElement2 contentRef;

    /// <summary>
    /// Wrapper for the numeric array. Accept gives it the element's visitor while reading values
    /// and clears it afterwards.
    /// </summary>
    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> numericValues;

    [
        System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)
    ]
    protected RectangleElement styleRef;

    public DoubleArrayElement()
    {
    }

    /// <summary>
    /// Wraps an existing atom; throws ArgumentException when Initialize fails, including when the
    /// atom is not a dictionary.
    /// </summary>
    public DoubleArrayElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
        : this()
    {
        if (!this.Initialize(atom, owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    /// <summary>
    /// Builds the element for an owner object; a failed Initialize becomes ArgumentException.
    /// </summary>
    public DoubleArrayElement(IndirectObject owner)
        : this()
    {
        if (!this.Initialize(owner))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// CreateMode True or False forces atom ownership, while Inherit leaves the base default. Only
    /// the source element's document is reused.
    /// </summary>
    public DoubleArrayElement(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Inherit)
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
        // Requires both a successful base initialization and a DictAtom as the wrapped atom.
        return base.Initialize(atom, owner) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(System.Collections.Generic.List<string> keys)
    {
        base.CollectKeys(keys);
        // Two keys are collected, while GetKeyKind also answers for three more.
        keys.Add(ManifestStrings.ResolveString(-42064030));
        keys.Add(ManifestStrings.ResolveString(-42065587));
    }

    public override ElementFlags GetKeyKind(string key)
    {
        // Base kinds take priority. Every one of the five keys below reports SupportsVisitRange,
        // and unknown keys return zero.
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42064030))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42065587))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42072953))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42045524))
        {
            return ElementFlags.SupportsVisitRange;
        }

        if (key == ManifestStrings.ResolveString(-42030881))
        {
            return ElementFlags.SupportsVisitRange;
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // A declined element skips the walk, but finally still clears the visitor and ends the
            // element.
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42064030));
            int i;
            ColorSpaceElement2 content;
            System.Collections.Generic.IList<double> values;
            RectangleElement style;
            int bitDepth, count;
            System.Nullable<int> depth = this.GetBitDepth();
            // A missing bit depth opens a block on the visitor. A depth from 1 to 7 passes
            // silently, and any other, such as 0 or 8, is reported as its text through
            // ProcessOperator.
            if (!depth.HasValue)
            {
                visitor.BeginBlock();
            }

            if (depth.HasValue)
            {
                bitDepth = depth.GetValueOrDefault();
                if (bitDepth < 1 || bitDepth > 7)
                {
                    visitor.ProcessOperator(depth.ToString());
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42065587));
            content = this.GetContent();
            // A missing content element opens a block; a present one is visited in place under its
            // key.
            if (content == null)
            {
                visitor.BeginBlock();
            }

            if (content != null)
            {
                content.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072953));
            values = this.GetNumericValues();
            // When the array exists, the wrapper's visitor is set for the reads and reset in
            // finally, even if a read throws.
            if (values != null)
            {
                count = values.Count;
                try
                {
                    this.numericValues.SetVisitor(this.GetVisitor());
                    for (i = 0; i < count; i++)
                    {
                        double value = values[i];
                    }
                }
                finally
                {
                    this.numericValues.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42045524));
            style = this.GetStyle();
            // The style element is visited only when present; a missing style adds nothing for its
            // key.
            if (style != null)
            {
                style.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42030881));
            // Smoothing is read under its own key while the visitor is still stored on the
            // element.
            this.GetSmoothing();
        }
        catch (System.Exception ex)
        {
            // Exceptions are reported to the visitor instead of propagating; EndElement still
            // runs.
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public System.Nullable<int> GetBitDepth()
    {
        // Bit depth is a nullable integer under a fixed key; SetBitDepth writes the same key.
        return this.GetIntValue(ManifestStrings.ResolveString(-42064030));
    }

    public void SetBitDepth(System.Nullable<int> value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42064030), value);
    }

    public System.Nullable<bool> GetSmoothing()
    {
        // Smoothing is stored as a nullable boolean, so three states are possible: true, false or
        // absent.
        return this.GetBoolValue(ManifestStrings.ResolveString(-42030881));
    }

    public void SetSmoothing(System.Nullable<bool> value)
    {
        this.SetBoolValue(ManifestStrings.ResolveString(-42030881), value);
    }

    public override void ResetElements()
    {
        // Clears the cached content, numeric and style wrappers along with the base caches.
        base.ResetElements();
        this.contentRef = null;
        this.numericValues = null;
        this.styleRef = null;
    }

    private static class SharedDescriptorHolder
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Descriptor;
    }
}
