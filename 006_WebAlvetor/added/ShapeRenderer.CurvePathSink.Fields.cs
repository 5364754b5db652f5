// Restored for the build: fields of ShapeRenderer.CurvePathSink missing from every copy; their types follow from what the code stores in them.
partial class ShapeRenderer
{
	partial class CurvePathSink
	{
		private ushort Ratio;
	}
}
