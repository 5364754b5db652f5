// Stand-in for the Norrovia host API: the colour model of a converted image.

namespace Norrovia.Imaging.ImageHandling
{
    public enum ColorMode
    {
        RGB,
        CMYK,
        Index
    }
}
