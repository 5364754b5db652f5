// Restored for the build: enums nested in StyledElementBase, missing from every copy; their members are the names the code uses.
partial class StyledElementBase
{
	[System.Flags]
	internal enum StyleApplyFlags
	{
		None = 0,
		Fill = 1,
		Stroke = 2,
	}
}
