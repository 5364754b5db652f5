/// <summary>
/// Element over an atom that must be a DictAtom or a StringAtom, adding no keys or behaviour beyond
/// the base. Every constructor chains to the default one, which marks the atom as owned. The atom
/// and reference constructors throw ArgumentException when Initialize fails. The copy constructor
/// can turn ownership off with mode 2 before attaching the source's document.
/// </summary>
internal class SimpleElement3 : WebAlvetor.IG.Elements.Element {
    public SimpleElement3() {
        SetOwnsAtom(true);
    }
    public SimpleElement3(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this() {
        if (!Initialize(atom, reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public SimpleElement3(IndirectObject reference) : this() {
        if (!Initialize(reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public SimpleElement3(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) : this() {
        if (mode == (CreateMode)1) {
            SetOwnsAtom(true);
        }
        if (mode == (CreateMode)2) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) {
        return base.Initialize(atom, reference) && (GetAtom() is DictAtom || GetAtom() is StringAtom);
    }
    public override void ResetElements() {
        base.ResetElements();
    }
}
