// Restored for the build: BlendScope's two fields (read and written only by BlendScope itself: the scope a blend
// or filter group was started from, restored when it ends), missing from every copy.
internal sealed partial class ShapeRenderer
{
	private partial struct BlendScope
	{
		private ResolutionScope blendParent;
		private ResolutionScope filterParent;
	}
}
