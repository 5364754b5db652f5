partial class NativeTextRun
{
	internal enum ExtendMode
	{
		Round = 0,
		Bevel = 1,
		Butt = 2,
		Miter = 3,
		Square = 4,
	}
	internal enum CapStyle
	{
		Round = 0,
		Bevel = 1,
		Miter = 2,
		Square = 3,
		Butt = 4,
		Flat = 5,
	}
	internal enum ColorSpace2
	{
		Triangles = 0,
		Rgb = 1,
		Lines = 2,
		Points = 3,
		Cmyk = 4,
		Device = 5,
		Gray = 6,
		None = 7,
	}
	[System.Flags]
	internal enum RunFlags
	{
		HasFill = 1 << 0,
		HasShading = 1 << 1,
		Bold = 1 << 2,
		Italic = 1 << 3,
	}
}
