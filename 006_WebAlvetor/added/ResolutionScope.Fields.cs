partial class ResolutionScope
{
	private AssemblyEmitContext emitContext;
	private System.Collections.Generic.SortedDictionary<AssemblyEmitContext.MemberKey, ProviderAdapter> adapterCache;
}
