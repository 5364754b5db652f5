/*
 * Reduces a color space kind to one of the three ImageGlue9 values Gray, RGB or CMYK. Device and
 * calibrated kinds map directly, and ICCBased recurses on the kind held by the ICC profile. For a
 * PixMap, the Indexed kind recurses on a value resolved through ColorSpace4. Any kind without a
 * case comes out as RGB, and so does Indexed when it reaches the ColorSpace4 overload.
 */
using WebAlvetor.ImageGlue9;

    ///<summary>
    /// Private
    ///</summary>
    //======================================================================================
    internal sealed class ColorSpaceMapper {
        //----------------------------------------------------------------------------------
        public ColorSpaceMapper() {
        }
        //----------------------------------------------------------------------------------
        
        public static WebAlvetor.ImageGlue9.ColorSpace GetColorSpace(PixMap a)
        {
            // Starts from the kind stored in amxs and lets the private overload follow any
            // ICCBased or Indexed chain for this same pixmap.
            return ColorSpaceMapper.GetColorSpace(a, a.amxs);
        }
        
        private static WebAlvetor.ImageGlue9.ColorSpace GetColorSpace(PixMap a, ColorSpaceKind b)
        {
            switch (b)
            {
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.CalGray:
                    {
                        return ColorSpace.Gray;
                    }
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRGB:
                    {
                        return ColorSpace.RGB;
                    }
                case ColorSpaceKind.DeviceCMYK:
                    {
                        return ColorSpace.CMYK;
                    }
                case ColorSpaceKind.ICCBased:
                    {
                        return ColorSpaceMapper.GetColorSpace(a, a.amxt.IccProfile.andf);
                    }
                case ColorSpaceKind.Indexed:
                    {
                        // The atom taken from amuj at position 1 is resolved against this pixmap,
                        // and the result is mapped again through GetColorSpace, so the answer is
                        // that resolved space's mapping.
                        return ColorSpaceMapper.GetColorSpace(a, ColorSpace4.ResolveColorSpaceType(a, a.nxd(WebAlvetor.IG.Atoms.Atom.albi(a.amxt.amuj, 1))));
                    }
                default:
                    {
                        break;
                    }
            }
            // Fallback: any kind not listed above yields RGB rather than an error.
            return WebAlvetor.ImageGlue9.ColorSpace.RGB;
        }
        
        /// <summary>
        /// Same mapping for a ColorSpace4 but with no Indexed case, so an Indexed kind passed here
        /// falls through to RGB.
        /// </summary>
        public static WebAlvetor.ImageGlue9.ColorSpace GetColorSpace(ColorSpace4 a, ColorSpaceKind b)
        {
            switch (b)
            {
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.CalGray:
                    {
                        return ColorSpace.Gray;
                    }
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRGB:
                    {
                        return ColorSpace.RGB;
                    }
                case ColorSpaceKind.DeviceCMYK:
                    {
                        return ColorSpace.CMYK;
                    }
                case ColorSpaceKind.ICCBased:
                    {
                        return ColorSpaceMapper.GetColorSpace(a, a.IccProfile.andf);
                    }
                default:
                    {
                        break;
                    }
            }
            return WebAlvetor.ImageGlue9.ColorSpace.RGB;
        }
    }
    //======================================================================================
