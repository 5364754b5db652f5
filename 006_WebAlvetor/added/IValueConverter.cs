// Restored for the build: missing from every copy; its members follow from the callers and implementers. A curve
// edge's control point given the edge's start: ShapeRenderer calls Convert(ratio, previous) for a curved edge;
// ConnectorPath's three curve segments implement Convert(start) (the control as T2) and Convert(index, start)
// (the control as a point at that morph index).
internal partial interface IValueConverter<T, T2>
{
	T2 Convert(T start);
	PointD Convert(ushort index, T start);
}
