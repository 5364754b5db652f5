partial class ItemGroup
{
	internal enum BreakKind
	{
		Line = 0,
		Column = 1,
		None = 2,
		Page = 3,
		Section = 4,
		LineBreak = 5,
		Delimiter = 6,
		Space = 7,
	}
}
