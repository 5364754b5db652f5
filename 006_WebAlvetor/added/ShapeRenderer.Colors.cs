internal sealed partial class ShapeRenderer
{
	private static Color32 ApplyTransform(ISystemSnapshot transform, Color32 color)
	{
		return transform == null ? color : transform.Normalize(color);
	}
}
