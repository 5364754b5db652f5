// Stand-in for the Leadtools toolkit (not served): kind of automatic level correction.
namespace Leadtools.ImageProcessing.Color
{
    public enum AutoColorLevelCommandType
    {
        None = 0,
        Level = 1,
        Contrast = 2,
        Intensity = 3,
    }
}
