// Restored for the build: PdfColor's colour-space enum, missing from every copy. The code reads it under two names,
// PdfColor.Space (Annotation's colour setter) and ColorSpaceKind2 (PdfColor.ColorSpace, cast from and to the native
// colour's int; an alias in GlobalUsings.cs), and under two spellings per device space (Gray/DeviceGray, Rgb/RGB/DeviceRGB,
// Cmyk/CMYK/DeviceCMYK: XColor maps ColorSpaceType.DeviceX to the DeviceX names), so one enum holds them all.
// Values: PdfColor.FromAtoms casts the component count (1, 3, 4) to the space, "the gray, RGB and CMYK values passed
// to SetColorSpace elsewhere in this class"; None = 0 as ColorSpaceType.None, whose device values are the same 1, 3, 4;
// Pattern = 4096, the value the older copy of this class (030 ABCpdf10 XColor) sets in the pattern branch of its
// operator parser and writes with the pattern operators. Read and Boxed (a white point colour, a colour holding an
// arbitrary list of numbers): no value is shown anywhere; they keep distinct values outside the shown ones.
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
