using WebAlvetor.IG.Atoms;

internal sealed partial class AtomValueReader
{
    public int? GetInt(Atom atom, string key) { return TryGetInt(atom, key); }
    public int? nik(Atom atom, string key) { return TryGetInt(atom, key); }
}

// nim(atom, key) = GetString(atom, key): ie.PartialName reads the entry through it and writes it back as a StringAtom;
// GetString reads kind 4 (strings, as GetStringArray/GetStringMap), GetText kind 8 (names, as GetNameArray/GetNameMap).
internal sealed partial class AtomValueReader
{
    public string nim(Atom atom, string key) { return GetString(atom, key); }
}
