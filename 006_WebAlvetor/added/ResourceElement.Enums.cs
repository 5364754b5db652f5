partial class ResourceElement
{
	internal enum ImageFormat
	{
		ColorMapped8 = 3,
		Argb32 = 5,
	}
}
