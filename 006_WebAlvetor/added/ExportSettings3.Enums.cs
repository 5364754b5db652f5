// Restored for the build: enums nested in ExportSettings3, missing from every copy; their members are the names the code uses.
partial class ExportSettings3
{
	internal enum OutputFormatKind
	{
		Standard = 0,
		OpenXps = 1,
	}
}
