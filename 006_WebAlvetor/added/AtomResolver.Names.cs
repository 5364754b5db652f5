// Restored for the build: the resource lookup under the names ImageInfoScanner/sv.ex (nlv) and ResourceCounter
// (FindResource) call it by: Lookup(owner, kind, name), the one (IndirectObject, LookupKind, string) member.
internal sealed partial class AtomResolver
{
	public AtomContextPair nlv(IndirectObject owner, LookupKind kind, string name) { return Lookup(owner, kind, name); }
	public AtomContextPair FindResource(IndirectObject owner, LookupKind kind, string name) { return Lookup(owner, kind, name); }
}
