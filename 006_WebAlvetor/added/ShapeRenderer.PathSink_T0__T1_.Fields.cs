// Restored for the build: fields of ShapeRenderer.PathSink<T0, T1> missing from every copy; their types follow from what the code stores in them.
// Its two sinks (LinePathSink, CurvePathSink) override the path interface's members, which it leaves to them.
partial class ShapeRenderer
{
	partial class PathSink<T0, T1>
	{
		protected ViewCursor Transform;

		public abstract void MoveTo(T0 point);
		public abstract void LineTo(T0 from, T0 to);
		public abstract void CurveTo(T0 start, T1 control, T0 end);
	}
}
