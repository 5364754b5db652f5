/*
 * Reads an image's width and height from a file path or an open stream, choosing a reader by file
 * extension. For a path, WebP files go to the WebP dimension reader, and other files first try a
 * GDI+ header read with a full Bitmap load as its fallback. The extension-based stream path is
 * used whenever that yields an empty size or anything throws. A path that does not exist returns a
 * 0×0 size.
 */
using System;
using System.Drawing;
using System.IO;
using WebAlvetor.ImageGlue7;

namespace Norrovia.Imaging.Providers.ImageGlueProviders
{
    /// <summary>
    /// Implements the <see cref="ImageSizeProvider" />. This provider uses the native XImage classes
    /// to determine an image's properties.
    /// </summary>
    public class ImageGlueImageSizeProvider : ImageSizeProvider
    {
        /// <inheritdoc />
        public override Size GetSizeFromFile(string filePath)
        {
            Size size = new Size();
            // A missing file is not an error here; the default 0×0 size is returned unchanged.
            if (File.Exists(filePath))
            {
                try
                {
                    if (Path.GetExtension(filePath).Equals(".webp", StringComparison.OrdinalIgnoreCase))
                    {
                        size = Norrovia.WebP.ImageInfo.GetDimensions(filePath);
                    }
                    else
                    {
                        size = GetSizeFromHeaderInternal(filePath);
                        // A zero size from the header read sends the file through the
                        // extension-based stream path instead.
                        if (size == Size.Empty)
                        {
                            size = GetSizeFromFileInternal(filePath);
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Any failure, including from the WebP reader or the Bitmap fallback, gets one
                    // retry through the stream path; an exception thrown there reaches the caller.
                    size = GetSizeFromFileInternal(filePath);
                }
            }

            return size;
        }

        /// <inheritdoc />
        public override Size GetSizeFromStream(Stream stream, string extension)
        {
            Size size = new Size();

            if (extension.Equals(".psd", StringComparison.OrdinalIgnoreCase)
                || extension.Equals(".ai", StringComparison.OrdinalIgnoreCase)
                || extension.Equals(".svg", StringComparison.OrdinalIgnoreCase)
                || extension.Equals(".eps", StringComparison.OrdinalIgnoreCase)
                || extension.Equals(".pdf", StringComparison.OrdinalIgnoreCase)
                )
            {
                // Only this branch rewinds the stream; the WebP and GDI+ branches read from the
                // current position.
                stream.Position = 0;
                ImageGlueLicense.Initialize();
                using (XImage image = XImage.FromStream(extension, stream))
                {
                    size.Width = image.Width;
                    size.Height = image.Height;
                }
            }
            else if (extension.Equals(".webp", StringComparison.OrdinalIgnoreCase))
            {
                // Copies the rest of the stream into memory in 2048-byte chunks, since the WebP
                // reader is given a byte array here.
                using (var ms = new MemoryStream())
                {
                    var buffer = new byte[2048];
                    int readed;
                    while ((readed = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, readed);
                    }

                    size = Norrovia.WebP.ImageInfo.GetDimensions(ms.ToArray());
                }
            }
            else
            {
                // With image-data validation turned off, GDI+ can report the size without checking
                // the pixel data.
                using (Image image = Image.FromStream(stream, false, false))
                {
                    size = image.Size;
                }
            }

            return size;
        }

        /// <summary>
        /// Gets the size from the specified file.
        /// </summary>
        /// <param name="filePath">The path to the image to get the size of.</param>
        /// <returns>The <see cref="Size"/> of the image.</returns>
        internal Size GetSizeFromFileInternal(string filePath)
        {
            Size size = new Size();

            // FileShare.ReadWrite lets the file be opened even while another handle has it open
            // for writing.
            using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                size = GetSizeFromStream(stream, Path.GetExtension(filePath));
            }

            return size;
        }

        /// <summary>
        /// Gets the size from the specified file.
        /// </summary>
        /// <param name="filePath">The path to the image to get the size of.</param>
        /// <returns>The <see cref="Size"/> of the image.</returns>
        internal Size GetSizeFromHeaderInternal(string filePath)
        {
            try
            {
                using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (Image image = Image.FromStream(stream, false, false))
                {
                    return image.Size;
                }
            }
            catch (Exception)
            {
                // Runs only if the header read throws; an exception from this load propagates to
                // GetSizeFromFile's catch.
                using (Bitmap image = new Bitmap(filePath))
                {
                    return image.Size;
                }
            }
        }
    }
}
