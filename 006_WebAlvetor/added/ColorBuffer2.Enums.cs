// Restored for the build: enums nested in ColorBuffer2, missing from every copy; their members are the names the code uses.
partial class ColorBuffer2
{
	internal enum Payload
	{
		ColorMapped = 0,
		ColorMapped8 = 1,
		Rgb15 = 2,
		Rgb24 = 3,
	}
}
