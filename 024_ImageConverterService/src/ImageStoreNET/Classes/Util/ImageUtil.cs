// ImageStoreNET type that only the converter service uses (the shared core is ImageStoreNET.Core): sizes and numbers for image conversions.
using System;
using System.Drawing;
using System.Globalization;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>Sizes and numbers for image conversions.</summary>
    public static class ImageUtil
    {
        /// <summary>Reads a number written with either "." or "," as decimal separator.</summary>
        public static double ParseDouble(string value)
        {
            return double.Parse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The output size of a format: the source's where the format gives 0, fitted inside the
        /// format's width and height keeping the source's proportions when KeepAspectRatio is set,
        /// else stretched to them.
        /// </summary>
        public static Size GetImageSize(int orgWidth, int orgHeight, ConversionFormat format)
        {
            if (format.Width <= 0 && format.Height <= 0)
                return new Size(orgWidth, orgHeight);
            if (format.KeepAspectRatio)
                return GetImageSize(orgWidth, orgHeight, format.Width, format.Height, (decimal)orgWidth / orgHeight);
            return new Size(format.Width > 0 ? format.Width : orgWidth, format.Height > 0 ? format.Height : orgHeight);
        }

        /// <summary>
        /// The largest size of proportions ratio (width / height) inside orgWidth x orgHeight, then made
        /// smaller to fit maxWidth x maxHeight (0 = no limit).
        /// </summary>
        public static Size GetImageSize(int orgWidth, int orgHeight, int maxWidth, int maxHeight, decimal ratio)
        {
            if (ratio <= 0)
                ratio = (decimal)orgWidth / orgHeight;

            int width = orgWidth;
            int height = (int)Math.Round(orgWidth / ratio);
            if (height > orgHeight)
            {
                height = orgHeight;
                width = (int)Math.Round(orgHeight * ratio);
            }
            if (maxWidth > 0 && width > maxWidth)
            {
                width = maxWidth;
                height = (int)Math.Round(maxWidth / ratio);
            }
            if (maxHeight > 0 && height > maxHeight)
            {
                height = maxHeight;
                width = (int)Math.Round(maxHeight * ratio);
            }
            return new Size(width, height);
        }
    }
}
