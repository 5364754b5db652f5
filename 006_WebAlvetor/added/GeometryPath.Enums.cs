// Restored for the build: the path verb enum nested in GeometryPath, missing from every copy.
// Its values are the GDI+ path point types: GeometryPath.ToCompactBytes hands the verbs out as the bytes of
// GraphicsPath.PathTypes/PathData.Types and InitializeFromVerbs reads such bytes back ("a cubic curve takes three
// consecutive points"), and the code's own public ImageGlue9.PathPointType declares them (Start 0, Line 1,
// Bezier 3, PathTypeMask 7, PathMarker 0x20, CloseSubPath 0x80). The code names them differently by generation:
// Move/MoveTo/Start, Line/LineTo/Direct, Curve/CurveTo/CubicBezierTo/Bezier/Indirect (a three-slot vertex:
// CodeStreamCursor reads its end at Position + 2), TypeMask/PathTypeMask, Marked, and Close/ClosePath/
// CloseSubpath/Continuation (the flag after which the close-path operator is written).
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
