internal partial struct AtomHandle
{
	public static AtomHandle altj(AtomFlags kind) { return Create(kind); }
	public AtomFlags alva() { return GetAtomValue(); }
	public string Translate(int kind, string name) { return GetNamedString(kind, name); }
	public string alus(int kind, int index) { return GetStringProp(kind, index); }
}

// Invoke(kind, index): an integer property read whose reading performs the action; the value is not used.
internal partial struct AtomHandle
{
	public void Invoke(int kind, int index) { GetInt32Prop(kind, index); }
}

// Copy(kind, options) / Query(kind, options): the atom-valued and integer property reads at index options.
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
