// Restored for the build: enums nested in ExportSettings4, missing from every copy; their members are the names the code uses.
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
