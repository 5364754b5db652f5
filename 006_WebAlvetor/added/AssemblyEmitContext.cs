internal partial class AssemblyEmitContext : PageResourceCache
{
	private readonly ShapeRenderer.RendererDefaults defaults;

	public AssemblyEmitContext(ShapeRenderer.RendererDefaults defaults, Document2 document) : base(document)
	{
		this.defaults = defaults;
	}
}
