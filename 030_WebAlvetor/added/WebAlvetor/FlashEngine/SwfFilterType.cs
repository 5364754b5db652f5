// The SWF filter types, valued as the filter ids of the SWF file format.
namespace WebAlvetor.FlashEngine
{
	internal enum SwfFilterType : byte
	{
		DropShadow = 0,
		Blur = 1,
		Glow = 2,
		Bevel = 3,
		GradientGlow = 4,
		Convolution = 5,
		ColorMatrix = 6,
		GradientBevel = 7,
	}
}
