/*
 * Maps parsed color space kinds onto the three image color spaces Gray, RGB and CMYK. Calibrated
 * kinds map like their device counterparts, ICC-based kinds recurse on the profile's alternate
 * space, and any kind not handled falls back to RGB.
 */
using WebAlvetor.IG.Atoms;

internal sealed class ColorSpaceMapper {
  public ColorSpaceMapper() {
  }

  public static WebAlvetor.ImageGlue9.ColorSpace GetColorSpace(PixMap pixMap) {
    return GetColorSpace(pixMap, pixMap.ColorSpaceType);
  }

  /// <summary>
  /// An Indexed space is resolved through its base space, read from child 1 of the color space
  /// content; for example, an indexed palette over DeviceCMYK maps to CMYK.
  /// </summary>
  private static WebAlvetor.ImageGlue9.ColorSpace GetColorSpace(PixMap pixMap, ColorSpaceKind kind) {
    switch (kind) {
    case ColorSpaceKind.DeviceGray:
    case ColorSpaceKind.CalGray:
      return WebAlvetor.ImageGlue9.ColorSpace.Gray;
    case ColorSpaceKind.DeviceRGB:
    case ColorSpaceKind.CalRGB:
      return WebAlvetor.ImageGlue9.ColorSpace.RGB;
    case ColorSpaceKind.DeviceCMYK:
      return WebAlvetor.ImageGlue9.ColorSpace.CMYK;
    case ColorSpaceKind.ICCBased:
      return GetColorSpace(pixMap, pixMap.ColorSpace.IccProfile.AlternateColorSpace);
    case ColorSpaceKind.Indexed:
      return GetColorSpace(pixMap, ColorSpaceConverter.ParseColorSpaceType(pixMap, pixMap.ResolveAtom(Atom.GetChild(pixMap.ColorSpace.Content, 1))));
    default:
      return WebAlvetor.ImageGlue9.ColorSpace.RGB;
    }
  }

  /// <summary>
  /// Same mapping as GetColorSpace, but it takes the ICC profile from the converter. It has no
  /// Indexed case, so Indexed, like DeviceN, yields RGB.
  /// </summary>
  public static WebAlvetor.ImageGlue9.ColorSpace ResolveColorSpace(ColorSpaceConverter converter, ColorSpaceKind kind) {
    switch (kind) {
    case ColorSpaceKind.DeviceGray:
    case ColorSpaceKind.CalGray:
      return WebAlvetor.ImageGlue9.ColorSpace.Gray;
    case ColorSpaceKind.DeviceRGB:
    case ColorSpaceKind.CalRGB:
      return WebAlvetor.ImageGlue9.ColorSpace.RGB;
    case ColorSpaceKind.DeviceCMYK:
      return WebAlvetor.ImageGlue9.ColorSpace.CMYK;
    case ColorSpaceKind.ICCBased:
      return ResolveColorSpace(converter, converter.IccProfile.AlternateColorSpace);
    case ColorSpaceKind.DeviceN:
    default:
      return WebAlvetor.ImageGlue9.ColorSpace.RGB;
    }
  }
}
