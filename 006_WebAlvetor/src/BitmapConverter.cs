/*
 * Converts System.Drawing bitmaps into flat byte buffers. Each buffer begins with a 16-byte
 * little-endian header of two tag words, the width and the height, followed by tightly packed
 * pixel rows with the stride padding removed. EncodeRgb24 and EncodeRgba32 lock the bitmap in a
 * 24- or 32-bit format and reorder each pixel's bytes into red, green, blue order; RGBA places
 * alpha in a separate plane after the color data. EncodeBitonal accepts only two-color
 * black-and-white 1-bit images, and each encoder unlocks the bitmap in a finally block.
 * SafeAbsolute and GetImageFormat are independent helpers for a magnitude with a fallback and for
 * mapping a file extension to an ImageFormat.
 */
using System;

internal static class BitmapConverter
{
    /// <summary>
    /// Returns the magnitude of a finite nonzero value and 96.0 otherwise. Zero, NaN and both
    /// infinities fail the comparisons below, so 2.5 and -2.5 give 2.5 while 0.0 or NaN gives 96.0.
    /// </summary>
    static public double SafeAbsolute(double a)
    {
        if (a > 0.0)
        {
            if (a <= double.MaxValue)
            {
                return a;
            }

            return 96.0;
        }

        if (a < 0.0 && a >= double.MinValue)
        {
            return -a;
        }

        return 96.0;
    }

    /// <summary>
    /// Writes n little-endian into four bytes starting at o, so 0x01020304 becomes 04, 03, 02, 01.
    /// The caller must leave four bytes of room.
    /// </summary>
    static private void Unsigned32(byte[] bp, int o, int n)
    {
        bp[o]     = (byte)(n);
        bp[o + 1] = (byte)(n >> 8);
        bp[o + 2] = (byte)(n >> 16);
        bp[o + 3] = (byte)(n >> 24);
    }

    static public byte[] EncodeRgb24(System.Drawing.Bitmap bitmap)
    {
        System.Drawing.Imaging.BitmapData image = null;

        try
        {
            System.Drawing.Rectangle n = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Asking LockBits for Format24bppRgb makes GDI+ supply the data in that format, where
            // each pixel is stored blue, green, red in memory.
            image = bitmap.LockBits(n, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            int rowspace = image.Width * 3;
            // Rows in the locked data are padded to the stride, and rowdelta skips that padding.
            // For example, width 5 gives rowspace 15 and stride 16, so one byte is skipped per
            // row.
            int rowdelta = image.Stride - rowspace;
            // Allocates 16 header bytes plus the packed rows; a 5 by 2 image needs 15 * 2 + 16 =
            // 46 bytes.
            int needed = (rowspace * image.Height) + 16;
            byte[] a = new byte[needed];
            // The first tag word is shared by all three encoders, while the second differs for
            // each one.
            Unsigned32(a, 0, 1094861680);
            Unsigned32(a, 4, 1380401696);
            Unsigned32(a, 8, image.Width);
            Unsigned32(a, 12, image.Height);
            // r is the byte offset from Scan0 into the locked data, and di is the write position
            // in the output, starting just after the header.
            nint original = image.Scan0;
            int r = 0;
            int di = 16;
            int height = image.Height;

            while (height > 0)
            {
                --height;
                int width = image.Width;

                while (width > 0)
                {
                    --width;
                    // Reading offsets 2, 1 and 0 turns the stored blue, green, red into red,
                    // green, blue.
                    a[di++] = NativeInterop.ReadByteAt(original, r + 2);
                    a[di++] = NativeInterop.ReadByteAt(original, r + 1);
                    a[di++] = NativeInterop.ReadByteAt(original, r);
                    r += 3;
                }

                r += rowdelta;
            }

            byte[] result = a;

            return result;
        }

        finally
        {
            if (image != null)
            {
                bitmap.UnlockBits(image);
            }
        }
    }

    static public byte[] EncodeRgba32(System.Drawing.Bitmap bitmap)
    {
        System.Drawing.Imaging.BitmapData image = null;

        try
        {
            System.Drawing.Rectangle n = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Format32bppArgb keeps each pixel as blue, green, red, alpha bytes in memory.
            image = bitmap.LockBits(n, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            int rowspace = image.Width * 4;
            int rowdelta = image.Stride - rowspace;
            int needed = (rowspace * image.Height) + 16;
            byte[] a = new byte[needed];
            Unsigned32(a, 0, 1094861680);
            Unsigned32(a, 4, 1380401729);
            Unsigned32(a, 8, image.Width);
            Unsigned32(a, 12, image.Height);
            nint original = image.Scan0;
            int r = 0;
            int di = 16;
            // Alpha goes into its own plane right after all the color bytes. For a 2 by 2 image,
            // color fills bytes 16 to 27 and alpha bytes 28 to 31, matching needed = 8 * 2 + 16 =
            // 32.
            int di2 = di + (image.Width * image.Height * 3);
            int height = image.Height;

            while (height > 0)
            {
                --height;
                int width = image.Width;

                while (width > 0)
                {
                    --width;
                    a[di++] = NativeInterop.ReadByteAt(original, r + 2);
                    a[di++] = NativeInterop.ReadByteAt(original, r + 1);
                    a[di++] = NativeInterop.ReadByteAt(original, r);
                    // The alpha byte at offset 3 is written to the alpha plane, so the color and
                    // alpha cursors advance independently.
                    a[di2++] = NativeInterop.ReadByteAt(original, r + 3);
                    r += 4;
                }

                r += rowdelta;
            }

            byte[] result = a;

            return result;
        }

        finally
        {
            if (image != null)
            {
                bitmap.UnlockBits(image);
            }
        }
    }

    /// <summary>
    /// Returns null instead of converting when the bitmap is not already 1-bit indexed, does not
    /// have exactly two palette entries, or those entries are not black and white in either order.
    /// </summary>
    static public byte[] EncodeBitonal(System.Drawing.Bitmap bitmap)
    {
        byte[] three;
        if ((int)bitmap.PixelFormat != (int) System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
        {
            return null;
        }

        if (bitmap.Palette.Entries.Length != 2)
        {
            return null;
        }

        int b0 = bitmap.Palette.Entries[0].ToArgb();
        int b1 = bitmap.Palette.Entries[1].ToArgb();

        // normal means palette index 0 is black and index 1 is white; foreground is the reverse.
        bool normal = (b0 == System.Drawing.Color.Black.ToArgb() && b1 == System.Drawing.Color.White.ToArgb());
        bool foreground = (b0 == System.Drawing.Color.White.ToArgb() && b1 == System.Drawing.Color.Black.ToArgb());

        if (!normal && !foreground)
        {
            return null;
        }

        System.Drawing.Imaging.BitmapData image = null;
        try
        {
            System.Drawing.Rectangle n = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            image = bitmap.LockBits(n, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
            // Packs eight pixels per byte, rounded up, so a width of 10 needs 2 bytes per row.
            int rowspace = (image.Width + 7) / 8;
            int rowdelta = image.Stride - rowspace;
            int needed = (rowspace * image.Height) + 16;
            byte[] a = new byte[needed];
            Unsigned32(a, 0, 1094861680);
            Unsigned32(a, 4, 826429520);
            Unsigned32(a, 8, image.Width);
            Unsigned32(a, 12, image.Height);
            nint original = image.Scan0;
            int r = 0;
            int di = 16;
            int height = image.Height;

            while (height > 0)
            {
                --height;

                // With index 0 white, a set bit already means black, so bytes are copied as they
                // are. With index 0 black, the bytes are inverted. Either way, a set bit in the
                // output means black.
                if (foreground)
                {
                    int width = rowspace;

                    while (width > 0)
                    {
                        --width;
                        a[di++] = NativeInterop.ReadByteAt(original, r++);
                    }
                }
                else
                {
                    int width = rowspace;

                    while (width > 0)
                    {
                        --width;
                        a[di++] = (byte)~NativeInterop.ReadByteAt(original, r++);
                    }
                }

                r += rowdelta;
            }

            three = a;
        }
        finally
        {
            if (image != null)
            {
                bitmap.UnlockBits(image);
            }
        }

        return three;
    }

    /// <summary>
    /// Maps a file name's extension, lowercased first, to an ImageFormat. It throws
    /// NotSupportedException for any extension it does not recognize, including a name with no
    /// extension, whose empty extension matches no length case.
    /// </summary>
    static public System.Drawing.Imaging.ImageFormat GetImageFormat(string name)
    {
        string extension = System.IO.Path.GetExtension(name).ToLower();

        if (extension != null)
        {
            // Path.GetExtension keeps the leading dot. Length 4 means three letters and is split
            // on the letter at index 1, and length 5 on the letter at index 2; each case then
            // compares the whole extension.
            switch (extension.Length)
            {
            case 4:
                switch (extension[1])
                {
                case 'b':
                    if (extension == ManifestStrings.ResolveString(-42287554))
                    {
                        return System.Drawing.Imaging.ImageFormat.Bmp;
                    }
                    break;
                case 'e':
                    if (extension == ManifestStrings.ResolveString(-42287563))
                    {
                        return System.Drawing.Imaging.ImageFormat.Emf;
                    }
                    break;
                case 'g':
                    if (extension == ManifestStrings.ResolveString(-42287616))
                    {
                        return System.Drawing.Imaging.ImageFormat.Gif;
                    }
                    break;
                case 'i':
                    if (extension == ManifestStrings.ResolveString(-42287585))
                    {
                        return System.Drawing.Imaging.ImageFormat.Icon;
                    }
                    break;
                case 'j':
                    if (extension == ManifestStrings.ResolveString(-42287510))
                    {
                        return System.Drawing.Imaging.ImageFormat.Jpeg;
                    }
                    break;
                case 'p':
                    if (extension == ManifestStrings.ResolveString(-42287519))
                    {
                        return System.Drawing.Imaging.ImageFormat.Png;
                    }
                    break;
                case 't':
                    if (extension == ManifestStrings.ResolveString(-42287492))
                    {
                        return System.Drawing.Imaging.ImageFormat.Tiff;
                    }
                    break;
                case 'w':
                    if (extension == ManifestStrings.ResolveString(-42287541))
                    {
                        return System.Drawing.Imaging.ImageFormat.Wmf;
                    }
                    break;
                }
                break;
            // Several five-character extensions also map to Jpeg and Tiff, so one format can come
            // from more than one extension.
            case 5:
                switch (extension[2])
                {
                case 'f':
                    if (extension == ManifestStrings.ResolveString(-42287534))
                    {
                        return System.Drawing.Imaging.ImageFormat.Jpeg;
                    }
                    break;
                case 'i':
                    if (extension == ManifestStrings.ResolveString(-42287430))
                    {
                        return System.Drawing.Imaging.ImageFormat.Tiff;
                    }
                    break;
                case 'p':
                    if (extension == ManifestStrings.ResolveString(-42287442))
                    {
                        return System.Drawing.Imaging.ImageFormat.Jpeg;
                    }
                    break;
                case 'x':
                    if (extension == ManifestStrings.ResolveString(-42287546))
                    {
                        return System.Drawing.Imaging.ImageFormat.Exif;
                    }
                    break;
                }
                break;
            }
        }
        // The message is formatted with the lowercased extension.
        throw new System.NotSupportedException(string.Format(ManifestStrings.ResolveString(-42287434), extension));
    }
}
