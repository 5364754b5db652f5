partial class ExportSettings4
{
	internal enum OutputMode
	{
		Layout = 0,
		Flat = 1,
		Sorted = 2,
		SortedGrouped = 3,
	}
}
