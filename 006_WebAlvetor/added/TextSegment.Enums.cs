// Restored for the build: enums nested in TextSegment, missing from every copy; their members are the names the code uses.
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
