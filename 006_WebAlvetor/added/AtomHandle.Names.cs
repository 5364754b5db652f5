// Copy(kind, options) / Query(kind, options): the atom-valued and integer property reads at index options.
internal partial struct AtomHandle
{
	public AtomHandle Copy(int kind, LookupOptions options) { return GetAtomProp(kind, (int)options); }
	public int Query(int kind, LookupOptions options) { return GetInt32Prop(kind, (int)options); }
}
