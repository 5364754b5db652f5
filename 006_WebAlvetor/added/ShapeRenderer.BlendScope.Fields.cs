internal sealed partial class ShapeRenderer
{
	private partial struct BlendScope
	{
		private ResolutionScope blendParent;
		private ResolutionScope filterParent;
	}
}
