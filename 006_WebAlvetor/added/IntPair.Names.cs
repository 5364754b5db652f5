// Restored for the build: RecordParser's text record reader sets a run's offsets as `Metrics.X` / `Metrics.Y` on an
// IntPair; the pair's x is First and its y Second (PointD's conversion from an IntPair takes (First, Second) as (X, Y)).
internal partial struct IntPair
{
	public int X { get { return First; } set { First = value; } }
	public int Y { get { return Second; } set { Second = value; } }
}
