using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ImageMagick;
using ColorProfile = Renraro.Drawing.ColorProfile;
using Renraro.Drawing;
using Renraro.Lib.Exceptions;
using Renraro.Model.Binaries;

namespace Pims.Dal.MediaService.Driver
{
    /// <summary>
    /// Reads binaries from the database (Binaries) and converts images with ImageMagick: format,
    /// size and fit (around the point of interest when asked), resolution, quality, background
    /// and canvas colour, TIFF compression and colour space.
    /// </summary>
    public class DriverForDb : IBinaryHandlerDriver
    {
        private readonly DriverForDbSettings settings;
        private readonly IBinaries binaries;

        public DriverForDb(DriverForDbSettings settings, IBinaries binaries)
        {
            this.settings = settings;
            this.binaries = binaries ?? new Binaries(settings.BinaryHandlerSettings.RenraroDBConnectionString);
        }

        public IBinaryCacheFileNameInfo GetBinaryCacheInfo(Guid binaryId, BinaryDataType binaryDataType, IBinaryRequestParameters requestParameters)
        {
            IBinaryDataInfo info = binaries.GetBinaryData(binaryId);
            if (info == null)
                return null;
            return new BinaryCacheFileNameInfo(binaryId.ToString() + Path.GetExtension(info.FileName ?? ""), info.FileName);
        }

        public Task<IBinaryStream> GetOriginalBinaryData(Guid binaryId, CancellationToken cancellationToken)
        {
            return Task.FromResult<IBinaryStream>(new BinaryStream(getData(binaryId)));
        }

        public Task<IBinaryStream> GetImageData(Guid binaryId, PImageFormat format, Color backgroundColor, Color canvasColor, Size imageSize, ImageFit fit,
            float dpi, bool usePoi, float? poiX, float? poiY, int quality, TiffCompression tiffCompression, ColorProfile colorProfile, CancellationToken cancellationToken)
        {
            byte[] data = getData(binaryId);
            cancellationToken.ThrowIfCancellationRequested();
            using var image = new MagickImage(data);

            if (dpi > 0)
                image.Density = new Density(dpi, dpi, DensityUnit.PixelsPerInch);
            if (!imageSize.IsEmpty)
                resize(image, imageSize, fit, usePoi ? poiX : null, usePoi ? poiY : null, canvasColor);
            if (colorProfile == ColorProfile.sRGB)
                image.TransformColorSpace(ColorProfiles.SRGB);
            else if (colorProfile == ColorProfile.AdobeRGB)
                image.TransformColorSpace(ColorProfiles.AdobeRGB1998);
            else if (colorProfile == ColorProfile.CMYK)
                image.ColorSpace = ColorSpace.CMYK;

            if (format != PImageFormat.Original)
                image.Format = toMagickFormat(format);
            if (image.HasAlpha && (image.Format == MagickFormat.Jpeg || image.Format == MagickFormat.Bmp))
            {
                image.BackgroundColor = toMagickColor(backgroundColor);
                image.Alpha(AlphaAction.Remove);
            }
            image.Quality = (uint)quality;
            if (image.Format == MagickFormat.Tiff || image.Format == MagickFormat.Tif)
                image.Settings.Compression = tiffCompression switch
                {
                    TiffCompression.Lzw => CompressionMethod.LZW,
                    TiffCompression.Zip => CompressionMethod.Zip,
                    TiffCompression.Jpeg => CompressionMethod.JPEG,
                    _ => CompressionMethod.NoCompression
                };

            var output = new MemoryStream();
            image.Write(output);
            return Task.FromResult<IBinaryStream>(new BinaryStream(output.ToArray()));
        }

        private byte[] getData(Guid binaryId)
        {
            IBinaryDataInfo info = binaries.GetBinaryData(binaryId);
            if (info == null)
                throw new DataNotFoundException($"Binary {binaryId} does not exist.");
            return info.Data;
        }

        private static void resize(MagickImage image, Size size, ImageFit fit, float? poiX, float? poiY, Color canvasColor)
        {
            uint width = (uint)size.Width, height = (uint)size.Height;
            switch (fit)
            {
                case ImageFit.None:
                    return;
                case ImageFit.Stretch:
                    image.Resize(new MagickGeometry(width, height) { IgnoreAspectRatio = true });
                    return;
                case ImageFit.Fill:
                    image.Resize(new MagickGeometry(width, height) { FillArea = true });
                    // Crops around the point of interest (fractions 0-1 of width and height), else the centre.
                    int x = (int)Math.Round(((poiX ?? 0.5f) * image.Width) - (width / 2.0));
                    int y = (int)Math.Round(((poiY ?? 0.5f) * image.Height) - (height / 2.0));
                    x = Math.Min(Math.Max(x, 0), (int)Math.Max(0, image.Width - width));
                    y = Math.Min(Math.Max(y, 0), (int)Math.Max(0, image.Height - height));
                    image.Crop(new MagickGeometry(x, y, width, height));
                    image.ResetPage();
                    return;
                default:
                    image.Resize(new MagickGeometry(width, height));
                    image.BackgroundColor = toMagickColor(canvasColor);
                    image.Extent(width, height, Gravity.Center);
                    return;
            }
        }

        private static MagickColor toMagickColor(Color color)
        {
            return new MagickColor(color.R, color.G, color.B, color.A);
        }

        private static MagickFormat toMagickFormat(PImageFormat format)
        {
            return format switch
            {
                PImageFormat.Jpeg => MagickFormat.Jpeg,
                PImageFormat.Png => MagickFormat.Png,
                PImageFormat.Gif => MagickFormat.Gif,
                PImageFormat.Tiff => MagickFormat.Tiff,
                PImageFormat.Bmp => MagickFormat.Bmp,
                _ => MagickFormat.WebP
            };
        }
    }
}
