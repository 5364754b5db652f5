// Stand-in for the Leadtools toolkit (not served): stretches each colour channel to the full range
// (Magick.NET AutoLevel), or the overall contrast (Normalize) for the Contrast/Intensity types.
namespace Leadtools.ImageProcessing.Color
{
    public class AutoColorLevelCommand : RasterCommand
    {
        public AutoColorLevelCommand(AutoColorLevelCommandType type, AutoColorLevelCommandFlags flags)
        {
            Type = type;
            Flags = flags;
        }

        public AutoColorLevelCommandType Type { get; set; }

        public AutoColorLevelCommandFlags Flags { get; set; }

        protected override void RunCommand(RasterImage image)
        {
            if (Type == AutoColorLevelCommandType.Level)
                image.Image.AutoLevel();
            else if (Type != AutoColorLevelCommandType.None)
                image.Image.Normalize();
        }
    }
}
