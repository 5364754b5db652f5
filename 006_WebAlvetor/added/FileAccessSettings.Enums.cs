// Restored for the build: enums nested in FileAccessSettings, missing from every copy; their members are the names the code uses.
partial class FileAccessSettings
{
	internal enum FileAccessMode
	{
		Error = 0,
	}
}
