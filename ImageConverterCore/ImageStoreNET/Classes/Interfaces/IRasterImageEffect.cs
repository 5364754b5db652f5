using Leadtools;
using Leadtools.Codecs;

namespace ImageStoreNET.Classes.Interfaces
{
    /// <summary>
    /// An image effect that works on the loaded raster image in place; codec is the one the image
    /// was loaded with, for loading more images.
    /// </summary>
    public interface IRasterImageEffect
    {
        void ApplyEffect(RasterImage image, RasterCodecs codec);
    }
}
