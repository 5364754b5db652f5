using WebAlvetor.IG.Atoms;

internal partial class ObjectCollection
{
    public int Add(IndirectObject obj) { return AddObject(obj); }
    public Catalog RootCatalog { get { return Catalog; } }
    public Catalog amtv { get { return Catalog; } }
    internal IndirectObject ResolveReference(ref Atom name, out ReferenceAtom2 atom) { return FindObject(ref name, out atom); }
    public AtomValueReader Reader { get { return AtomConverter; } }
    public AtomValueReader amtt { get { return AtomConverter; } }
}
