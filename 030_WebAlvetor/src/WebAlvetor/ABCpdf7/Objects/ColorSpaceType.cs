/*
 * Enumerates color space kinds; value 2 is unnamed, so DeviceN is 12.
 */
namespace WebAlvetor.ABCpdf7.Objects {
	internal enum ColorSpaceType {
		None,
		DeviceGray,
		DeviceRGB = 3,
		DeviceCMYK,
		CalGray,
		CalRGB,
		ICCBased,
		Lab,
		Indexed,
		Pattern,
		Separation,
		DeviceN
	}

}
