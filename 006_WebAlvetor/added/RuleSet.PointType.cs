// Restored for the build: the kind of each point of a RuleSet path (the entries array; XpsDocumentWriter
// masks them with TypeMask and tests ClosePath). The names are the ones the code uses; the values are the
// native engine's (absent), taken here in the usual path-point layout (type in the low bits, close flag high).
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
