partial class PdfImageSupport
{
	[System.Flags]
	internal enum ImageFlags
	{
		Export = 1 << 0,
		ImageSpecific = 1 << 1,
		UseBlendModes = 1 << 2,
		UseOverprint = 1 << 3,
		UseSoftMasks = 1 << 4,
		XpsDefault = 1 << 5,
		Indexed = 1 << 6,
		Cmyk = 1 << 7,
		Gray = 1 << 8,
	}
}
