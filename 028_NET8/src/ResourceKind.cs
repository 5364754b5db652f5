/// <summary>
/// Eight PDF resource dictionary categories, numbered 0 to 7.
/// </summary>
internal enum ResourceKind : int
{
	ExtGState = 0,
	ColorSpace = 1,
	Pattern = 2,
	Shading = 3,
	XObject = 4,
	Font = 5,
	ProcSet = 6,
	Properties = 7,
}
