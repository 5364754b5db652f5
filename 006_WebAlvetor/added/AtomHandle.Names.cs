// Restored for the build: members of this struct under other generations' names: altj(kind) = Create(kind)
// (NumberAtom/OperatorAtom/AtomNull write `albm = AtomHandle.altj(AtomFlags.X)` where ArrayAtom/StringAtom/
// BooleanAtom write `Handle = AtomHandle.Create(AtomFlags.X)`), alva() = GetAtomValue() (the one AtomFlags-returning
// member; the Maps reader stores it as the atom's flags), Translate(kind, text) = GetNamedString (the one
// (int, string) -> string member; ImageGlueHelpers2 parses its "number,name" result), alus(kind, index) = GetStringProp
// (OperatorAtom casts the (int, int) read to string: of the (int, int) readers only GetStringProp's result can be).
internal partial struct AtomHandle
{
	public static AtomHandle altj(AtomFlags kind) { return Create(kind); }
	public AtomFlags alva() { return GetAtomValue(); }
	public string Translate(int kind, string name) { return GetNamedString(kind, name); }
	public string alus(int kind, int index) { return GetStringProp(kind, index); }
}

// Invoke(kind, index): DictAtom.Clear's `Handle.Invoke(LookupKeys.LookupKey32, 0)` is the older DictAtom.Clear's
// `mAtom.get_PropInt32(AtomMethod.DictClear, 0)` (030 ABCpdf8 Atoms/DictAtom.cs): an integer property read whose
// reading performs the action; the value is not used.
internal partial struct AtomHandle
{
	public void Invoke(int kind, int index) { GetInt32Prop(kind, index); }
}

// Copy(kind, options) / Query(kind, options): the atom-valued and integer property reads at index options (image9.cs:
// Duplicate `Copy(LookupKey6, None)` = the older `get_PropAtom(AtomMethod.Copy, 0)`, EnsureOwned `Query(LookupKey4,
// None) == 0` = the older `get_PropInt32(AtomMethod.Detached, 0)`, a stream's dictionary `Copy(LookupKey7, None)` = the
// older `get_PropAtom(AtomMethod.Dict, 0)`; 030 ABCpdf8 Atoms/Atom.cs). LookupKeys 4/6/7 are the older Detached/Copy/Dict
// shifted by one, as LookupKeys.LookupKey4 shares its string with LookupKeys3's Detach.
internal partial struct AtomHandle
{
	public AtomHandle Copy(int kind, LookupOptions options) { return GetAtomProp(kind, (int)options); }
	public int Query(int kind, LookupOptions options) { return GetInt32Prop(kind, (int)options); }
}

// GetFlags() = GetAtomValue() (the atom's kind; see added/Atom.Pointers.cs).
internal partial struct AtomHandle
{
	public AtomFlags GetFlags() { return GetAtomValue(); }
}
