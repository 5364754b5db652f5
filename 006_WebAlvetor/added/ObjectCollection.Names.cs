using WebAlvetor.IG.Atoms;

// Restored for the build: members of the object collection under the names other code reads them by, each the one
// member of that type or signature: Add(object) = AddObject (the one public int(IndirectObject); ExportSettings4 reads
// the new id); RootCatalog / amtv = Catalog (the one Catalog member; FormDocument calls
// `RootCatalog.FindOrCreateKey(catalog, …)` where PageRenderer2 calls `amtv.FindOrCreateKey(…)`, and
// FlattenTransOperation hands `amtv.ampu` where LinkIndex walks `GetCatalog().ampu` and Document2 `Catalog.Pages`);
// ResolveReference(ref atom, out reference) = FindObject (the one (ref Atom, out …) member); Reader / amtt =
// AtomConverter (the one AtomValueReader: ResourceCounter reads `Reader.GetInt(atom, <key -42020968>)` where
// ImageInfoScanner reads `amtt.nik(atom, <same key>)`, both into an int?).
internal partial class ObjectCollection
{
    public int Add(IndirectObject obj) { return AddObject(obj); }
    public Catalog RootCatalog { get { return Catalog; } }
    public Catalog amtv { get { return Catalog; } }
    internal IndirectObject ResolveReference(ref Atom name, out ReferenceAtom2 atom) { return FindObject(ref name, out atom); }
    public AtomValueReader Reader { get { return AtomConverter; } }
    public AtomValueReader amtt { get { return AtomConverter; } }
}
