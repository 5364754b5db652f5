partial class ShapeRenderer
{
	partial class CurvePathSink
	{
		private ushort Ratio;
	}
}
