partial class PdfColor
{
	internal enum Space
	{
		None = 0,
		Gray = 1,
		DeviceGray = Gray,
		Rgb = 3,
		RGB = Rgb,
		DeviceRGB = Rgb,
		Cmyk = 4,
		CMYK = Cmyk,
		DeviceCMYK = Cmyk,
		Read = 6,
		Boxed = 7,
		Pattern = 4096,
	}
}
