// Restored for the build: missing from every copy; its members follow from the callers. ResolutionScope.GetDocument()
// (declared to return PageResourceCache) returns its emit context, and ResolutionScope calls SetSuppressed, SetPage,
// FindResource and FindOrCreateResource on it, all PageResourceCache members: it is a PageResourceCache over the
// document it is built with (new AssemblyEmitContext(defaults, document)). The renderer defaults it is built with
// hold the key comparers of its keyed caches (TypeKey, SlotKey, MemberKey, MethodKey), which are not written: their
// ordering is not shown by the code.
internal partial class AssemblyEmitContext : PageResourceCache
{
	private readonly ShapeRenderer.RendererDefaults defaults;

	public AssemblyEmitContext(ShapeRenderer.RendererDefaults defaults, Document2 document) : base(document)
	{
		this.defaults = defaults;
	}
}
