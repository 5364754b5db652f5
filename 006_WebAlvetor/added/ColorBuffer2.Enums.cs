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
