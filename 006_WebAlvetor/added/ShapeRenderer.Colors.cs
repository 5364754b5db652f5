// Restored for the build: ShapeRenderer's colour helper (missing from every copy). ApplyTransform(transform, colour)
// is the step the renderer writes inline where it maps palette entries: `transform == null ? colour :
// transform.Normalize(colour)` (CreateIndexedImage); solid fills, text and strokes call it by name.
internal sealed partial class ShapeRenderer
{
	private static Color32 ApplyTransform(ISystemSnapshot transform, Color32 color)
	{
		return transform == null ? color : transform.Normalize(color);
	}
}
