internal sealed partial class CoordinateElement : DoubleArrayElement {
    /// <summary>
    /// XValues, YValues and Points hold child arrays. Each gets the stored visitor while Accept
    /// reads its entries, and ResetElements nulls all three.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> XValues;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> YValues;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<SampleElement> Points;
    /// <summary>
    /// Parameterless constructor that the other three constructors chain to.
    /// </summary>
    public CoordinateElement() {
    }
    /// <summary>
    /// Throws ArgumentException when Initialize, inherited here, returns false for the atom and
    /// document.
    /// </summary>
    public CoordinateElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) :
    this()
    {
        if (!Initialize(atom, document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    /// <summary>
    /// Applies the same failure rule when the element is created from a document alone.
    /// </summary>
    public CoordinateElement(IndirectObject document) :
    this()
    {
        if (!Initialize(document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Mode 1 sets atom ownership and mode 2 clears it. Other values leave it unchanged, and the
    /// source's document is attached in all cases.
    /// </summary>
    public CoordinateElement(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) :
    this()
    {
        if (mode == (CreateMode)1) {
            SetOwnsAtom(true);
        }
        if (mode == (CreateMode)2) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// Appends two keys after the base class keys.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{
                        ManifestStrings.ResolveString(-42064030), ManifestStrings.ResolveString(-42041916),
                    });
    }
    /// <summary>
    /// Any non-zero base kind is returned unchanged. The four keys that Accept visits map to kind
    /// 1, and every other key maps to 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42064030)
            || key == ManifestStrings.ResolveString(-42064051)
            || key == ManifestStrings.ResolveString(-42045357)
            || key == ManifestStrings.ResolveString(-42041916)) {
            kind = (ElementFlags)1;
        }
        return kind;
    }
    /// <summary>
    /// After the base visit, keys go in order: bit depth, X values, Y values, points. Errors go to
    /// ReportError, and finally clears the stored visitor and calls EndElement, including on the
    /// early return.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42064030));
            System.Nullable<int> bitDepth = GetBitDepth();
            // A missing value from GetBitDepth opens a block. Any value other than 1, for example
            // 8, goes to ProcessOperator as "8".
            if (!bitDepth.HasValue) {
                visitor.BeginBlock();
            }
            if ((bitDepth.HasValue && bitDepth.GetValueOrDefault() != 1)) {
                visitor.ProcessOperator(bitDepth.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42064051));
            System.Collections.Generic.IList<double> xValues = GetXValues();
            if (xValues != null) {
                int xCount = xValues.Count;
                // X arrays are expected to hold 4 entries and Y arrays 6. A mismatch such as 5 X
                // values is reported as SetSize(4, 5), and the entries are still read.
                if (xCount != 4) {
                    visitor.SetSize(4, xCount);
                }
                try {
                    XValues.SetVisitor(GetVisitor());
                    for (int index = 0; index < xCount; index++) {
                        double x = xValues[index];
                    }
                } finally {
                    XValues.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045357));
            System.Collections.Generic.IList<double> yValues = GetYValues();
            if (yValues != null) {
                int yCount = yValues.Count;
                // A Y array of 7 entries, for example, is reported as SetSize(6, 7).
                if (yCount != 6) {
                    visitor.SetSize(6, yCount);
                }
                try {
                    YValues.SetVisitor(GetVisitor());
                    for (int index = 0; index < yCount; index++) {
                        double y = yValues[index];
                    }
                } finally {
                    YValues.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42041916));
            WebAlvetor.IG.Elements.ArrayElement<SampleElement> points = GetPoints();
            if (points == null) {
                visitor.BeginBlock();
            }
            // An absent points array opens a block. Otherwise each non-null point is visited in
            // index order and null entries are skipped.
            if (points != null) {
                int pointCount = points.Count;
                try {
                    Points.SetVisitor(GetVisitor());
                    for (int index = 0; index < pointCount; index++) {
                        SampleElement point = points[index];
                        if (point != null) {
                            point.Accept(visitor);
                        }
                    }
                } finally {
                    Points.SetVisitor(null);
                }
            }
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// Drops the three cached arrays after the base reset.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        XValues = null;
        YValues = null;
        Points = null;
    }
    private static class CoordinateStateCache {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Factory;
    }
}
