// The kind of each point of a RuleSet path.
partial class RuleSet
{
	[System.Flags]
	internal enum PointType : byte
	{
		MoveTo = 0,
		LineTo = 1,
		CurveTo = 3,
		TypeMask = 7,
		ClosePath = 0x80,
	}
}
