/// <summary>
/// Wraps an array atom that is expected to hold exactly six numbers. GetValues lazily builds a
/// number-typed view over the atom, and SetValues replaces its contents. Accept reports to a
/// visitor when the array is absent or has the wrong length.
/// </summary>
internal sealed class MatrixElement : WebAlvetor.IG.Elements.Element {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.IG.Elements.AtomicArrayElement<double> values;
    public MatrixElement() {
    }
    public MatrixElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) : this() {
        if (!Initialize(atom, document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public MatrixElement(IndirectObject document) : this() {
        if (!Initialize(document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public MatrixElement(WebAlvetor.IG.Elements.Element parent, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed) {
            SetOwnsAtom(false);
        }
        AttachDocument(parent.GetDocument());
    }
    /// <summary>
    /// Creating from a parent attaches a fresh, empty ArrayAtom in the parent's document. The
    /// result of Initialize is not checked here.
    /// </summary>
    protected override void AttachDocument(IndirectObject document) {
        Initialize(new ArrayAtom(), document);
    }
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) {
        // Only an ArrayAtom is accepted, and only after base initialization succeeds.
        return base.Initialize(atom, document) && GetAtom() is ArrayAtom;
    }
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045357));
            System.Collections.Generic.IList<double> list = GetValues();
            // With no list, BeginBlock is called. With a wrong length, the expected and actual
            // counts are reported; for example, four values give SetSize(6, 4).
            if (list == null) {
                visitor.BeginBlock();
            } else if (list.Count != 6) {
                visitor.SetSize(6, list.Count);
            }
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public System.Collections.Generic.IList<double> GetValues() {
        if (values == null) {
            // The view is built on first use over the current atom and document, and is then
            // cached in values.
            values = new WebAlvetor.IG.Elements.AtomicArrayElement<double>(GetAtom(), GetDocument());
            if (values != null) {
                // Restricts the array to numeric atoms.
                values.SetTypes(WebAlvetor.IG.Elements.AtomicTypes.Numbers);
            }
        }
        return values;
    }
    public void SetValues(System.Collections.Generic.IList<double> list) {
        if (values == null) {
            GetValues();
        }
        if (values == null) {
            return;
        }
        // Existing entries are cleared first, so a null list leaves the array empty. For example,
        // {1,0,0,1,0,0} leaves exactly those six values.
        values.Clear();
        if (list != null) {
            foreach (double value in list) {
                values.Add(value);
            }
        }
    }
}
