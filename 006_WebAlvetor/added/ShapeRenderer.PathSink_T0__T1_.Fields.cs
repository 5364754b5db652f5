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
