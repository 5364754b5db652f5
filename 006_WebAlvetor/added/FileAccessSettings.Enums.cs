partial class FileAccessSettings
{
	internal enum FileAccessMode
	{
		Error = 0,
	}
}
