partial class ShapeRenderer
{
	partial class RendererDefaults
	{
		public DoubleValue NeutralFill;
	}
}
