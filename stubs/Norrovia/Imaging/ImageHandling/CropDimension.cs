// Stand-in for the Norrovia host API: which side of a resized image is trimmed to the wanted frame.

namespace Norrovia.Imaging.ImageHandling
{
    public enum CropDimension
    {
        None,
        Width,
        Height
    }
}
