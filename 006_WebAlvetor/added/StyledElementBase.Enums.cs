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
