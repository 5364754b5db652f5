// Restored for the build: the SWF engine's filter-type enum is in no copy. It holds the members the code names,
// valued as the filter ids of the SWF file format (the tag reader casts the file's filter id byte to it).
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
