partial class ExportSettings3
{
	internal enum OutputFormatKind
	{
		Standard = 0,
		OpenXps = 1,
	}
}
