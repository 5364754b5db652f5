// Stand-in for the Norrovia host API: base of the providers that edit an image file in place.
using System;
using System.IO;

namespace Norrovia.Imaging
{
    public abstract class ImageEditorProvider
    {
        public ImageEditorSettings Settings { get; set; } = new ImageEditorSettings();

        public abstract void ColorChangeToBlackAndWhite(string filePath);

        public abstract void ColorChangeToGrayscale(string filePath);

        public abstract void ColorChangeToNegative(string filePath);

        public abstract void ColorChangeToSepia(string filePath);

        public abstract void ColorCorrection(string filePath, int contrast, int brightness, int saturation);

        public abstract void Copy(string sourceFilePath, string destinationFilePath);

        public abstract void Crop(string filePath, int left, int top, int right, int bottom);

        public abstract void FlipHorizontal(string filePath);

        public abstract void FlipVertical(string filePath);

        public abstract void Reset(string filePath);

        public abstract void Resize(string filePath, int width, int height, bool maintainAspectRatio);

        public abstract void Rotate180(string filePath);

        public abstract void Rotate90(string filePath);

        public abstract void Rotate90Counterclockwise(string filePath);

        public abstract void Save(string sourceFilePath, string destinationFilePath);

        protected static ImageType GetImageTypeFromFile(string filePath)
        {
            switch ((Path.GetExtension(filePath) ?? string.Empty).ToLowerInvariant())
            {
                case ".bmp":
                    return ImageType.Bitmap;
                case ".jpg":
                case ".jpeg":
                    return ImageType.Jpg;
                case ".gif":
                    return ImageType.Gif;
                case ".png":
                    return ImageType.Png;
                case ".webp":
                    return ImageType.WebP;
                default:
                    return ImageType.Unknown;
            }
        }
    }
}
