/*
 * Converts images to and from encoded bytes, compares two images by their encoded bytes, and draws
 * a resized copy onto a new bitmap. ResizeImage calls getNewSizeKeepingAspectRatio only when
 * KeepAspectRatio is set; otherwise it uses the destination size exactly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Renraro.Model
{
    public static class ImageUtil
	{
		#region Conversions
		public static byte[] ImageToByteArray(Image image, ImageFormat outputFormat = null)
		{
			if (image == null) return null;
			using (var ms = new MemoryStream())
			{
				// Without an explicit format the image is saved in the format it was loaded from;
				// an image created in memory has no encoder for its raw format and is saved as PNG.
				image.Save(ms, outputFormat ?? (image.RawFormat.Equals(ImageFormat.MemoryBmp) ? ImageFormat.Png : image.RawFormat));
				return ms.ToArray();
			}
		}

		public static Image ByteArrayToImage(byte[] byteArray)
		{
			if (byteArray == null) return null;
			// The stream is not disposed because GDI+ keeps reading from it for the lifetime of
			// the returned image.
			return Image.FromStream(new MemoryStream(byteArray));
		}
		#endregion

		#region Comparer
		/// <summary>
		/// Images are equal only when their encoded bytes match, so the same pixels saved in
		/// different formats compare unequal; two nulls are equal.
		/// </summary>
		public static bool AreImagesEqual(Image x, Image y)
		{
			byte[] a = ImageToByteArray(x);
			byte[] b = ImageToByteArray(y);

			if (x == null && y == null) return true;
			if (x == null || y == null) return false;

			return a.SequenceEqual(b);
		}
		#endregion

		#region Resize
		/// <summary>
		/// Resizes an image and always produces a new image.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="destinationSize">The destination size.</param>
		/// <param name="resizeOptions">Additional resize options.</param>
		public static Bitmap ResizeImage(Image image, Size destinationSize, ResizeOptions resizeOptions)
		{
			if (image == null) return null;

			Size size = resizeOptions.HasFlag(ResizeOptions.KeepAspectRatio)
				? getNewSizeKeepingAspectRatio(image.Size, destinationSize, resizeOptions)
				: destinationSize;

			Rectangle destinationRectangle = new Rectangle(0, 0, size.Width, size.Height);

			Bitmap destImage = new Bitmap(size.Width, size.Height);
			destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

			using (Graphics graphics = Graphics.FromImage(destImage))
			{
				// SourceCopy overwrites the destination pixels, alpha included, instead of
				// blending them onto the blank bitmap.
				graphics.CompositingMode = CompositingMode.SourceCopy;
				graphics.CompositingQuality = CompositingQuality.HighQuality;
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = SmoothingMode.HighQuality;
				graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

				using (ImageAttributes wrapMode = new ImageAttributes())
				{
					// Mirroring the source at its edges keeps bicubic sampling from pulling
					// transparent pixels into the border.
					wrapMode.SetWrapMode(WrapMode.TileFlipXY);
					graphics.DrawImage(image, destinationRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
				}
			}

			return destImage;
		}

		/// <summary>
		/// Scales by the smaller of the width and height ratios, so the result fits both limits.
		/// Without KeepAspectRatioIgnoreDestination, the limits are also capped at the source size,
		/// so the image never grows. For example, 800x600 into 400x400 gives a ratio of 0.5 and
		/// 400x300. Into 1600x1600 it stays 800x600, or becomes 1600x1200 with the ignore flag.
		/// </summary>
		private static Size getNewSizeKeepingAspectRatio(Size sourceSize, Size destinationSize, ResizeOptions resizeOptions)
		{
			int destWidth = resizeOptions.HasFlag(ResizeOptions.KeepAspectRatioIgnoreDestination)
				? destinationSize.Width
				: Math.Min(destinationSize.Width, sourceSize.Width);

			int destHeight = resizeOptions.HasFlag(ResizeOptions.KeepAspectRatioIgnoreDestination)
				? destinationSize.Height
				: Math.Min(destinationSize.Height, sourceSize.Height);

			decimal ratio = Math.Min((decimal)destWidth / sourceSize.Width, (decimal)destHeight / sourceSize.Height);

			return new Size(
				(int)Math.Round(sourceSize.Width * ratio),
				(int)Math.Round(sourceSize.Height * ratio));
		}
		#endregion
	}
}
