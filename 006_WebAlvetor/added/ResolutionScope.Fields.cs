// Restored for the build: fields of ResolutionScope missing from every copy; their types follow from what the code stores in them.
partial class ResolutionScope
{
	private AssemblyEmitContext emitContext;
	private System.Collections.Generic.SortedDictionary<AssemblyEmitContext.MemberKey, ProviderAdapter> adapterCache;
}
