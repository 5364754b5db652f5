internal sealed partial class AtomResolver
{
	public AtomContextPair nlv(IndirectObject owner, LookupKind kind, string name) { return Lookup(owner, kind, name); }
	public AtomContextPair FindResource(IndirectObject owner, LookupKind kind, string name) { return Lookup(owner, kind, name); }
}
