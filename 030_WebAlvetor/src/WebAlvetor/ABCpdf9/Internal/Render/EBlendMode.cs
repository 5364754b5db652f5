using System.Drawing;

namespace WebAlvetor.ABCpdf9.Internal.Render
{
	/// <summary>
	/// Stored as a byte. Max takes the value 16, one past Luminosity, so it can bound loops or size
	/// tables. New modes go before Max.
	/// </summary>
	internal enum EBlendMode : byte
	{
		// Opaque with no blending
		Normal      = 0,

		// Opaque Multiply blend
		Multiply    = 1,

		// Opaque Screen blend
		Screen      = 2,

		// Opaque Overlay blend
		Overlay     = 3,

		// Opaque Darken blend
        Darken      = 4,

		// Opaque Lighten blend
        Lighten     = 5,

		// Opaque Color Dodge blend
        ColorDodge  = 6,

		// Opaque Color Burn blend
        ColorBurn   = 7,

		// Opaque Hard Light blend
        HardLight   = 8,

		// Opaque Soft Light blend
        SoftLight   = 9,

		// Opaque Difference blend
        Difference  = 10,

		// Opaque Exclusion blend
        Exclusion   = 11,

		// Opaque Hue blend
        Hue = 12,

		// Opaque Saturation blend
        Saturation = 13,

		// Opaque Color blend
        Color = 14,

		// Opaque Luminosity blend
        Luminosity = 15,

		// End of Modes
        Max,
	}
}
