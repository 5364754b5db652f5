/*
 * Turns GDI+ bitmaps into byte arrays made of a 16-byte little-endian header (two fixed words,
 * then width and height) followed by the pixel rows with stride padding removed. The 24-bit and
 * 32-bit methods lock the bitmap in that pixel format and write colour bytes in red-green-blue
 * order; the 32-bit one appends a separate alpha plane. The 1-bit method accepts only a two-entry
 * black-and-white palette and copies packed rows, normalising bit polarity. Each locked bitmap is
 * unlocked in a finally block. Two helpers map a file extension to an ImageFormat and return a
 * number's absolute value, or 96 when it is zero or not finite.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal static class ImageConverter
{
	/// <summary>
	/// Positive finite values pass through, negative finite ones are negated, and zero, NaN and
	/// both infinities become 96; for example, -72 gives 72 and 0 gives 96.
	/// </summary>
	public static double AbsoluteOrDefault(double value)
	{
		double result = value;
		switch (result)
		{
			case > 0.0:
				if (!(result <= double.MaxValue))
				{
					return 96.0;
				}
				break;
			case < 0.0 when result >= double.MinValue:
				result = 0.0 - result;
				break;
			default:
				result = 96.0;
				break;
		}
		return result;
	}

	/// <summary>
	/// Little-endian: the lowest byte goes to offset and the highest to offset + 3.
	/// </summary>
	private static void WriteInt32(byte[] buffer, int offset, int value)
	{
		buffer[offset] = (byte)value;
		buffer[offset + 1] = (byte)(value >> 8);
		buffer[offset + 2] = (byte)(value >> 16);
		buffer[offset + 3] = (byte)(value >> 24);
	}

	public static byte[] ToRgb24Bytes(Bitmap bmp)
	{
		BitmapData bitmapData = null;
		try
		{
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			bitmapData = bmp.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			int rowBytes = bitmapData.Width * 3;
			// Stride includes the padding GDI+ adds to make each row a multiple of four bytes. For
			// example, width 5 gives 15 pixel bytes and stride 16, so padding 1 is skipped after
			// each row.
			int padding = bitmapData.Stride - rowBytes;
			// The 16 extra bytes hold the header; the rest is exactly width*3*height bytes with no
			// padding.
			byte[] array = new byte[rowBytes * bitmapData.Height + 16];
			WriteInt32(array, 0, 1094861680);
			WriteInt32(array, 4, 1380401696);
			WriteInt32(array, 8, bitmapData.Width);
			WriteInt32(array, 12, bitmapData.Height);
			nint scan = bitmapData.Scan0;
			int sourceOffset = 0;
			int i = 16;
			for (int row = bitmapData.Height; row > 0; row--)
			{
				for (int column = bitmapData.Width; column > 0; column--)
				{
					// Bytes are read at offsets +2, +1 and +0, turning GDI+'s blue-green-red
					// memory order into red-green-blue.
					array[i++] = NativeMemory.ReadByte(scan, sourceOffset + 2);
					array[i++] = NativeMemory.ReadByte(scan, sourceOffset + 1);
					array[i++] = NativeMemory.ReadByte(scan, sourceOffset);
					sourceOffset += 3;
				}
				sourceOffset += padding;
			}
			return array;
		}
		finally
		{
			// Unlocks even when copying throws, but only once LockBits has succeeded.
			if (bitmapData != null)
			{
				bmp.UnlockBits(bitmapData);
			}
		}
	}

	public static byte[] ToRgba32Bytes(Bitmap bitmap)
	{
		BitmapData bitmapData = null;
		try
		{
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int rowBytes = bitmapData.Width * 4;
			int padding = bitmapData.Stride - rowBytes;
			byte[] array = new byte[rowBytes * bitmapData.Height + 16];
			WriteInt32(array, 0, 1094861680);
			WriteInt32(array, 4, 1380401729);
			WriteInt32(array, 8, bitmapData.Width);
			WriteInt32(array, 12, bitmapData.Height);
			nint scan = bitmapData.Scan0;
			int sourceOffset = 0;
			int i = 16;
			// Alpha goes into a separate plane after all width*height*3 colour bytes; for example,
			// a 2x2 image has colour at 16 to 27 and alpha at 28 to 31.
			int alphaIndex = i + bitmapData.Width * bitmapData.Height * 3;
			for (int row = bitmapData.Height; row > 0; row--)
			{
				for (int column = bitmapData.Width; column > 0; column--)
				{
					array[i++] = NativeMemory.ReadByte(scan, sourceOffset + 2);
					array[i++] = NativeMemory.ReadByte(scan, sourceOffset + 1);
					array[i++] = NativeMemory.ReadByte(scan, sourceOffset);
					array[alphaIndex++] = NativeMemory.ReadByte(scan, sourceOffset + 3);
					sourceOffset += 4;
				}
				sourceOffset += padding;
			}
			return array;
		}
		finally
		{
			if (bitmapData != null)
			{
				bitmap.UnlockBits(bitmapData);
			}
		}
	}

	public static byte[] ToMonochromeBytes(Bitmap bitmap)
	{
		// Returns null rather than throwing unless the bitmap is 1-bit indexed with exactly a
		// black and a white palette entry.
		if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
		{
			return null;
		}
		if (bitmap.Palette.Entries.Length != 2)
		{
			return null;
		}
		int firstColor = bitmap.Palette.Entries[0].ToArgb();
		int secondColor = bitmap.Palette.Entries[1].ToArgb();
		bool blackFirst = firstColor == Color.Black.ToArgb() && secondColor == Color.White.ToArgb();
		bool whiteFirst = firstColor == Color.White.ToArgb() && secondColor == Color.Black.ToArgb();
		if (!blackFirst && !whiteFirst)
		{
			return null;
		}
		BitmapData bitmapData = null;
		try
		{
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);
			// Eight pixels are packed per byte, rounded up: width 10 needs 2 bytes per row.
			int rowBytes = (bitmapData.Width + 7) / 8;
			int padding = bitmapData.Stride - rowBytes;
			byte[] array = new byte[rowBytes * bitmapData.Height + 16];
			WriteInt32(array, 0, 1094861680);
			WriteInt32(array, 4, 826429520);
			WriteInt32(array, 8, bitmapData.Width);
			WriteInt32(array, 12, bitmapData.Height);
			nint scan = bitmapData.Scan0;
			int sourceOffset = 0;
			int targetOffset = 16;
			for (int row = bitmapData.Height; row > 0; row--)
			{
				// With white at index 0 the bytes are copied; with black first they are inverted,
				// so in the output a 0 bit is white and a 1 bit is black either way.
				if (whiteFirst)
				{
					for (int count = rowBytes; count > 0; count--)
					{
						array[targetOffset++] = NativeMemory.ReadByte(scan, sourceOffset++);
					}
				}
				else
				{
					for (int count = rowBytes; count > 0; count--)
					{
						array[targetOffset++] = (byte)(~NativeMemory.ReadByte(scan, sourceOffset++));
					}
				}
				sourceOffset += padding;
			}
			return array;
		}
		finally
		{
			if (bitmapData != null)
			{
				bitmap.UnlockBits(bitmapData);
			}
		}
	}

	public static ImageFormat GetImageFormatFromExtension(string path)
	{
		// Lower-casing makes the match case-insensitive. Any unmatched extension, including an
		// empty one, falls through to NotSupportedException carrying the extension.
		var extension = global::System.IO.Path.GetExtension(path).ToLower();
		if (extension != null)
		{
			switch (extension.Length)
			{
				case 4:
					// GetExtension keeps the leading dot, so index 1 is the first letter after the
					// dot.
					switch (extension[1])
					{
						case 'b':
							if (extension == StringTable.Get(1990209296))
							{
								return ImageFormat.Bmp;
							}
							break;
						case 'e':
							if (extension == StringTable.Get(1990209307))
							{
								return ImageFormat.Emf;
							}
							break;
						case 'g':
							if (extension == StringTable.Get(1990209326))
							{
								return ImageFormat.Gif;
							}
							break;
						case 'i':
							if (extension == StringTable.Get(1990209329))
							{
								return ImageFormat.Icon;
							}
							break;
						case 'j':
							if (extension == StringTable.Get(1990209348))
							{
								return ImageFormat.Jpeg;
							}
							break;
						case 'p':
							if (extension == StringTable.Get(1990209359))
							{
								return ImageFormat.Png;
							}
							break;
						case 't':
							if (extension == StringTable.Get(1990209362))
							{
								return ImageFormat.Tiff;
							}
							break;
						case 'w':
							if (extension == StringTable.Get(1990209381))
							{
								return ImageFormat.Wmf;
							}
							break;
					}
					break;
				case 5:
					// Five-character extensions are told apart by their third character, and more
					// than one of them maps to Jpeg.
					switch (extension[2])
					{
						case 'f':
							if (extension == StringTable.Get(1990209404))
							{
								return ImageFormat.Jpeg;
							}
							break;
						case 'i':
							if (extension == StringTable.Get(1990209428))
							{
								return ImageFormat.Tiff;
							}
							break;
						case 'p':
							if (extension == StringTable.Get(1990209408))
							{
								return ImageFormat.Jpeg;
							}
							break;
						case 'x':
							if (extension == StringTable.Get(1990209384))
							{
								return ImageFormat.Exif;
							}
							break;
					}
					break;
			}
		}
		throw new System.NotSupportedException(string.Format(StringTable.Get(1990209432), extension));
	}
}
