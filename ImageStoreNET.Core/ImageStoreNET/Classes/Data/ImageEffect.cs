using ImageConverterService.ImageEffects;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>A custom effect a conversion format applies to its output.</summary>
    public class ImageEffect
    {
        public string Name { get; set; }

        public IImageEffect Effect { get; set; }
    }
}
