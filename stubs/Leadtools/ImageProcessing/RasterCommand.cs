// Stand-in for the Leadtools toolkit (not served): base of the image-processing commands.
namespace Leadtools.ImageProcessing
{
    public abstract class RasterCommand
    {
        /// <summary>Runs the command on image, changing it in place.</summary>
        public void Run(RasterImage image)
        {
            RunCommand(image);
        }

        protected abstract void RunCommand(RasterImage image);
    }
}
