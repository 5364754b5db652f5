/*
 * Names PDF colour space kinds with explicit numeric values; no member uses 2.
 */
namespace WebAlvetor.ABCpdf9.Objects
{
	internal enum ColorSpaceType
	{
		None			= 0,
		DeviceGray		= 1,
		DeviceRGB		= 3,
		DeviceCMYK		= 4,
		CalGray			= 5,
		CalRGB			= 6,
		ICCBased		= 7,
		Lab				= 8,
		Indexed			= 9,
		Pattern			= 10,
		Separation		= 11,
		DeviceN			= 12,
	}
}
