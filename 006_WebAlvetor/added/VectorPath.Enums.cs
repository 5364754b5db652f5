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
