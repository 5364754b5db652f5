// Stand-in for the Leadtools toolkit (not served): colour space an unsharp mask works in.
namespace Leadtools.ImageProcessing.Effects
{
    public enum UnsharpMaskCommandColorType
    {
        None = 0,
        Rgb = 1,
        Yuv = 2,
    }
}
