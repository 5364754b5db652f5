using System.Threading;
using System.Threading.Tasks;
using ImageMagick;
using Renraro.Model.Binaries;

namespace Pims.Dal
{
    /// <summary>The previews kept with an image: 800, 400, 128 and 32 pixels at most, as PNG.</summary>
    public static class Images
    {
        /// <summary>The image's previews and size, or null when the bytes are no image ImageMagick reads.</summary>
        public static Task<ImagePreviewData> TryGeneratePreviewsAsync(BinaryDataType binaryDataType, string fileExtension, byte[] data, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                try
                {
                    using var image = new MagickImage(data);
                    return new ImagePreviewData
                    {
                        BinaryDatatype = binaryDataType,
                        Width = (int)image.Width,
                        Height = (int)image.Height,
                        WidthDpi = (float)image.Density.X,
                        HeightDpi = (float)image.Density.Y,
                        BytesPreviewLarge = preview(image, 800),
                        BytesPreviewSmall = preview(image, 400),
                        BytesIconLarge = preview(image, 128),
                        BytesIconSmall = preview(image, 32)
                    };
                }
                catch (MagickException)
                {
                    return null;
                }
            }, cancellationToken);
        }

        private static byte[] preview(MagickImage image, uint maxSize)
        {
            using var copy = (MagickImage)image.Clone();
            if (copy.Width > maxSize || copy.Height > maxSize)
                copy.Resize(new MagickGeometry(maxSize, maxSize));
            copy.Format = MagickFormat.Png;
            return copy.ToByteArray();
        }
    }
}
