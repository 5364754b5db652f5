partial class TextSegment
{
	internal enum BreakKind
	{
		LineBreak = 0,
		None = 1,
		Delimiter = 2,
		Space = 3,
	}
}
