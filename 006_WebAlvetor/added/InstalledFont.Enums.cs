// Restored for the build: the enum nested in InstalledFont. It is the older copy's XFont.FontWeight (030 ABCpdf7/XFont.cs:
// weights in steps of 100, Normal = 400, Bold = 700), whose values matter here: Resolve(name, FontWeight, …) passes
// (int)weight on as the weight the engine matches (the same number Weight reports and ListSegment compares with 700).
// Only the members the code uses are declared.
partial class InstalledFont
{
	internal enum FontWeight
	{
		Normal = 400,
		Bold = 700,
	}
}
