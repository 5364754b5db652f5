// Restored for the build: VectorPath's segment kinds and smooth-curve modes, nested where the code names them
// (VectorPath.SegmentKind / VectorPath.ControlMode in ChartAxisMapper and ContentInterpreter; VectorPath's own
// segments and SmoothCurveTo use them unqualified). Members: the names VectorPath uses (its segments return MoveTo,
// LineTo, CurveTo, Rectangle; SmoothCurveTo tests SecondAtEnd, "otherwise the current pen point serves as the
// first control point": FirstFromCurrent, the name ContentInterpreter passes for that case). Only compared by name.
// The previous top-level placeholders SegmentKind/ControlMode (used by VectorPath alone; invented values) removed;
// ChartAxisMapper's Move/Line/Curve and ContentInterpreter's SecondFromEnd renamed to these names.
internal sealed partial class VectorPath
{
	internal enum SegmentKind
	{
		MoveTo,
		LineTo,
		CurveTo,
		Rectangle,
	}

	internal enum ControlMode
	{
		SecondAtEnd,
		FirstFromCurrent,
	}
}
