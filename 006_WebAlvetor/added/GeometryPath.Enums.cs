partial class GeometryPath
{
	[System.Flags]
	internal enum PathVerb : byte
	{
		Move = 0,
		MoveTo = Move,
		Start = Move,
		Line = 1,
		LineTo = Line,
		Direct = Line,
		Curve = 3,
		CurveTo = Curve,
		CubicBezierTo = Curve,
		Bezier = Curve,
		Indirect = Curve,
		TypeMask = 7,
		PathTypeMask = TypeMask,
		Marked = 0x20,
		Close = 0x80,
		ClosePath = Close,
		CloseSubpath = Close,
		Continuation = Close,
	}
}
