// Stand-in for the Leadtools toolkit (not served): flags of the automatic level correction.
namespace Leadtools.ImageProcessing.Color
{
    public enum AutoColorLevelCommandFlags
    {
        None = 0,
    }
}
