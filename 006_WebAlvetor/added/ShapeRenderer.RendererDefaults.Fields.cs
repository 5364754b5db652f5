// Restored for the build: fields of ShapeRenderer.RendererDefaults missing from every copy; their types follow from what the code stores in them.
partial class ShapeRenderer
{
	partial class RendererDefaults
	{
		public DoubleValue NeutralFill;
	}
}
