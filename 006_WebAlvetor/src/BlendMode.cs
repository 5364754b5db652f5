/// <summary>
/// Byte-sized enum: sixteen blend modes, Max, then names reusing 0 to 2, so Bevel equals Square.
/// </summary>
internal enum BlendMode : byte
{
	Normal = 0,
	Multiply = 1,
	Screen = 2,
	Overlay = 3,
	Darken = 4,
	Lighten = 5,
	ColorDodge = 6,
	ColorBurn = 7,
	HardLight = 8,
	SoftLight = 9,
	Difference = 10,
	Exclusion = 11,
	Hue = 12,
	Saturation = 13,
	Color = 14,
	Luminosity = 15,
	Max = 16,
	Miter = 0,
	Round = 1,
	Bevel = 2,
	Square = 2,
}
