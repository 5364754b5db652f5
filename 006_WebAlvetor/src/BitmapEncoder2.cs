/*
 * Writes a raster image into a length-prefixed record through PackedBitWriter. The image goes
 * either as lossless zlib-compressed pixels or as JPEG data, with a zlib-compressed alpha plane
 * after it when alpha is present. Each public Encode picks a path from three things: whether JPEG
 * bytes were given, whether a palette is present, and whether either side is under 8 pixels. The
 * JPEG paths fall back to the lossless ones when no JPEG can be produced. Width, height and
 * quality must be set first, because every path reads them. Each record's length is written as
 * zero, then patched, and a CompactId describes where the record sits and how big it is.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class BitmapEncoder2
{
	/// <summary>
	/// The pixel dimensions drive row sizes, loop bounds and the header fields, and as ushorts each
	/// stays within 0 to 65535.
	/// </summary>
	private ushort _width;

	private ushort _height;

	/// <summary>
	/// Only values from 0 to 100 are passed to the JPEG encoder; any other value leaves the encoder
	/// on its default settings.
	/// </summary>
	private int _quality;

	public BitmapEncoder2()
	{
	}

	public ushort GetWidth()
	{
		return _width;
	}

	public void SetWidth(ushort width)
	{
		_width = width;
	}

	public ushort GetHeight()
	{
		return _height;
	}

	public void SetHeight(ushort height)
	{
		_height = height;
	}

	public int GetQuality()
	{
		return _quality;
	}

	public void SetQuality(int quality)
	{
		_quality = quality;
	}

	/// <summary>
	/// Chooses how many rows go into one buffer before it is compressed. Rows of up to 4096 bytes
	/// go one at a time. Above that the count is 8192 / rowBytes, clamped to between 1 and the
	/// height, so a 5000-byte row gives 8192 / 5000 = 1.
	/// </summary>
	private int GetRowsPerChunk(int rowBytes)
	{
		if (rowBytes > 4096)
		{
			return Math.Max(1, Math.Min(_height, 8192 / rowBytes));
		}
		return 1;
	}

	/// <summary>
	/// The installed encoder whose FormatID matches JPEG is looked up only when the quality is in
	/// range; without one, Save uses its default JPEG settings. The parameterless EncoderParameters
	/// has a single slot, which receives the quality.
	/// </summary>
	private void SaveJpeg(Bitmap bitmap, Stream output)
	{
		int index = 0;
		ImageCodecInfo codec = null;
		if (_quality >= 0 && _quality <= 100)
		{
			Guid formatId = ImageFormat.Jpeg.Guid;
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			for (index = 0; index < encoders.Length; index++)
			{
				if (encoders[index].FormatID == formatId)
				{
					codec = encoders[index];
					break;
				}
			}
		}
		if (codec == null)
		{
            bitmap.Save(output, ImageFormat.Jpeg);
			return;
		}
		EncoderParameters parameters = new EncoderParameters();
		parameters.Param[0] = new EncoderParameter(Encoder.Quality, _quality);
        bitmap.Save(output, codec, parameters);
	}

	/// <summary>
	/// Lossless is used only when no JPEG bytes are given, JPEG is not preferred, and the image is
	/// palettized or under 8 pixels on a side. For example, a 6x100 direct-colour image with null
	/// jpegData goes lossless, while a 100x100 one goes to the JPEG path.
	/// </summary>
	public CompactId Encode(PackedBitWriter writer, ushort id, byte[] jpegData, bool preferJpeg, bool hasAlpha, IntPtr pixels, int stride, IntPtr palette, int paletteMax)
	{
		if (jpegData == null && !preferJpeg && (palette != IntPtr.Zero || _width < 8 || _height < 8))
		{
			return EncodeLossless(writer, id, hasAlpha, pixels, stride, palette, paletteMax);
		}
		return EncodeJpeg(writer, id, jpegData, hasAlpha, pixels, stride, palette, paletteMax);
	}

	/// <summary>
	/// After the header, the compressed body holds one index byte per pixel preceded by the
	/// palette, or else four bytes per pixel with alpha first. The Adler-32 of the uncompressed
	/// bytes is accumulated as they are written and appended big-endian after the stream.
	/// </summary>
	private CompactId EncodeLossless(PackedBitWriter writer, ushort id, bool hasAlpha, IntPtr pixels, int stride, IntPtr palette, int paletteMax)
	{
		// Index rows are padded to a multiple of 4 bytes, so a width of 10 gives 13 - 13 % 4 = 12;
		// direct rows take 4 bytes per pixel.
		int rowBytes = ((!(palette == IntPtr.Zero)) ? (_width + 3 - (_width + 3) % 4) : (4 * _width));
		writer.WriteInt16WithOperand(63u, hasAlpha ? ElementKind2.DefineBitsLossless2 : ElementKind2.DefineBitsLossless);
		// A zero is written at this position now and overwritten at the end with the number of
		// bytes that follow it.
		long lengthPosition = writer.GetPosition();
		writer.WriteUInt32(0u);
		writer.WriteUInt16(id);
		writer.WriteByte((byte)((palette == IntPtr.Zero) ? 5u : 3u));
		writer.WriteUInt16(_width);
		writer.WriteUInt16(_height);
		if (palette != IntPtr.Zero)
		{
			// The byte written is the highest palette index, so a paletteMax of 300 is stored as
			// 255.
			if (paletteMax > 255)
			{
				paletteMax = 255;
			}
			writer.WriteByte((byte)paletteMax);
		}
		writer.WriteUInt16(34136);
		// Adler-32 starts from 1 and is updated with every byte sent to the compressor, in the
		// same order.
		uint checksum = 1u;
		writer.FinishByte();
		long dataStart = writer.GetPosition();
		// The compressor writes straight to the writer's base stream; it is disposed in finally
		// before the checksum is appended.
		Stream stream = ZlibOutputStream.Create(writer.GetBaseStream(), true);
		try
		{
			int rowsPerChunk = GetRowsPerChunk(rowBytes);
			int chunkBytes = rowBytes * rowsPerChunk;
			byte[] buffer;
			if (palette == IntPtr.Zero)
			{
				buffer = new byte[chunkBytes];
			}
			else
			{
				int paletteCount = paletteMax + 1;
				int paletteBytes = (hasAlpha ? (4 * paletteCount) : (3 * paletteCount));
				// The same buffer holds first the palette and then the row chunks, so it takes the
				// larger size; for example, 256 entries with alpha need 1024 bytes even when a
				// chunk is only 12.
				buffer = new byte[Math.Max(chunkBytes, paletteBytes)];
				if (hasAlpha)
				{
					// Palette entries are read as four bytes with alpha first and written back
					// with alpha last; colour is premultiplied by alpha, so it is zeroed where alpha is 0.
					for (int j = 0; j < paletteBytes; j += 4)
					{
						buffer[j + 3] = NativeMemory2.ReadByte(palette, j);
						if (buffer[j + 3] <= 0)
						{
							buffer[j] = 0;
							buffer[j + 1] = 0;
							buffer[j + 2] = 0;
						}
						else
						{
							buffer[j] = (byte)((uint)(NativeMemory2.ReadByte(palette, j + 1) * buffer[j + 3] + 127) / 255u);
							buffer[j + 1] = (byte)((uint)(NativeMemory2.ReadByte(palette, j + 2) * buffer[j + 3] + 127) / 255u);
							buffer[j + 2] = (byte)((uint)(NativeMemory2.ReadByte(palette, j + 3) * buffer[j + 3] + 127) / 255u);
						}
					}
				}
				else
				{
					NativeMemory2.CopyBytes(palette, buffer, 0, paletteBytes);
				}
				// The palette enters the compressed body ahead of the pixel rows and is included
				// in the checksum.
				stream.Write(buffer, 0, paletteBytes);
				checksum = Adler32.UpdateChecksum(checksum, buffer, 0, paletteBytes);
			}
			// row steps through the source by stride, which may differ from rowBytes, while offset
			// steps through the buffer by rowBytes.
			IntPtr row = pixels;
			int rowsDone = 0;
			do
			{
				int offset = 0;
				while (offset < chunkBytes)
				{
					if (palette != IntPtr.Zero)
					{
						NativeMemory2.CopyBytes(row, buffer, offset, _width);
						// Only _width index bytes are copied for each row. The padding up to
						// rowBytes is zeroed only during the first chunk, because rowsDone is 0
						// there and at least rowsPerChunk afterwards. Later chunks reuse the same
						// offsets, so that padding stays zero.
						if (rowsDone < rowsPerChunk && rowBytes > _width)
						{
							for (int k = _width; k < rowBytes; k++)
							{
								buffer[offset + k] = 0;
							}
						}
					}
					else if (hasAlpha)
					{
						// Source pixels are four bytes with alpha first. Colour is premultiplied
						// with rounding, so 200 at alpha 128 gives (25600 + 127) / 255 = 100.
						int x = 0;
						int target = offset;
						int source = 0;
						while (x < _width)
						{
							byte alpha = (buffer[target] = NativeMemory2.ReadByte(row, source));
							if (alpha >= byte.MaxValue)
							{
								buffer[target + 1] = NativeMemory2.ReadByte(row, source + 1);
								buffer[target + 2] = NativeMemory2.ReadByte(row, source + 2);
								buffer[target + 3] = NativeMemory2.ReadByte(row, source + 3);
							}
							else if (alpha <= 0)
							{
								buffer[target + 1] = 0;
								buffer[target + 2] = 0;
								buffer[target + 3] = 0;
							}
							else
							{
								buffer[target + 1] = (byte)((uint)(NativeMemory2.ReadByte(row, source + 1) * alpha + 127) / 255u);
								buffer[target + 2] = (byte)((uint)(NativeMemory2.ReadByte(row, source + 2) * alpha + 127) / 255u);
								buffer[target + 3] = (byte)((uint)(NativeMemory2.ReadByte(row, source + 3) * alpha + 127) / 255u);
							}
							x++;
							target += 4;
							source += 4;
						}
					}
					else
					{
						// Three-byte source pixels fill bytes 1 to 3 of each output slot. Byte 0
						// is never written here and keeps the zero of the newly allocated buffer,
						// which on this path never held a palette.
						int x = 0;
						int target = offset;
						int source = 0;
						while (x < _width)
						{
							buffer[target + 1] = NativeMemory2.ReadByte(row, source);
							buffer[target + 2] = NativeMemory2.ReadByte(row, source + 1);
							buffer[target + 3] = NativeMemory2.ReadByte(row, source + 2);
							x++;
							target += 4;
							source += 3;
						}
					}
					offset += rowBytes;
					row = IntPtr.Add(row, stride);
				}
				stream.Write(buffer, 0, chunkBytes);
				checksum = Adler32.UpdateChecksum(checksum, buffer, 0, chunkBytes);
				rowsDone += rowsPerChunk;
				// When fewer rows remain than a full chunk, the chunk shrinks to the remainder,
				// and a size of zero ends the loop. For example, a height of 5 with 2 rows per
				// chunk writes chunks of 2, 2 and 1.
				if (_height - rowsDone < rowsPerChunk)
				{
					rowsPerChunk = _height - rowsDone;
					chunkBytes = rowBytes * rowsPerChunk;
				}
			}
			while (rowsPerChunk > 0);
		}
		finally
		{
			stream?.Dispose();
		}
		// Measured after the compressor is disposed, so it covers all the compressed output but
		// not the checksum written next.
		uint compressedLength = (uint)(writer.GetPosition() - dataStart);
		writer.WriteUInt32BigEndian(checksum);
		uint tagLength = (uint)(writer.GetPosition() - (lengthPosition + 4));
		writer.WriteUInt32At(lengthPosition, tagLength);
		// The record is taken to start 2 bytes before the length field. Its size counts those 2
		// bytes, the 4-byte length field and tagLength.
		return new CompactId(id, lengthPosition - 2, 6 + tagLength, compressedLength);
	}

	/// <summary>
	/// Uses the given JPEG bytes, or renders the pixels into a 24-bit bitmap and compresses that.
	/// If this yields nothing or throws, the lossless encoding is returned instead. With alpha, a
	/// compressed alpha plane of one byte per pixel follows the JPEG data.
	/// </summary>
	private CompactId EncodeJpeg(PackedBitWriter writer, ushort id, byte[] jpegData, bool hasAlpha, IntPtr pixels, int stride, IntPtr palette, int paletteMax)
	{
		int jpegLength = 0;
		if (jpegData != null)
		{
			jpegLength = jpegData.Length;
			// An empty array is handled exactly like missing JPEG data.
			if (jpegLength <= 0)
			{
				jpegData = null;
			}
		}
		if (jpegData == null)
		{
			Bitmap bitmap = new Bitmap(_width, _height, PixelFormat.Format24bppRgb);
			try
			{
				// GDI+ stores 24bpp pixels as blue, green, red, so each branch below reverses the
				// colour bytes and drops any alpha.
				BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
				try
				{
					IntPtr target = bitmapData.Scan0;
					IntPtr source = pixels;
					int y = 0;
					while (y < _height)
					{
						if (palette == IntPtr.Zero & hasAlpha)
						{
							int x = 0;
							int offset = 0;
							while (x < _width)
							{
								// offset is 3x, so offset + x is 4x, the start of a four-byte
								// source pixel. Bytes 4x+3, 4x+2 and 4x+1 are written in that
								// order, and the alpha byte at 4x is skipped.
								NativeMemory2.WriteByte(target, offset, NativeMemory2.ReadByte(source, offset + x + 3));
								NativeMemory2.WriteByte(target, offset + 1, NativeMemory2.ReadByte(source, offset + x + 2));
								NativeMemory2.WriteByte(target, offset + 2, NativeMemory2.ReadByte(source, offset + x + 1));
								x++;
								offset += 3;
							}
						}
						else if (palette == IntPtr.Zero)
						{
							int x = 0;
							int offset = 0;
							while (x < _width)
							{
								NativeMemory2.WriteByte(target, offset, NativeMemory2.ReadByte(source, offset + 2));
								NativeMemory2.WriteByte(target, offset + 1, NativeMemory2.ReadByte(source, offset + 1));
								NativeMemory2.WriteByte(target, offset + 2, NativeMemory2.ReadByte(source, offset));
								x++;
								offset += 3;
							}
						}
						else if (hasAlpha)
						{
							int x = 0;
							int offset = 0;
							while (x < _width)
							{
								// Each source byte is a palette index. A four-byte entry has alpha
								// first, so its bytes 1 to 3 supply the colour.
								int entry = 4 * NativeMemory2.ReadByte(source, x);
								NativeMemory2.WriteByte(target, offset, NativeMemory2.ReadByte(palette, entry + 3));
								NativeMemory2.WriteByte(target, offset + 1, NativeMemory2.ReadByte(palette, entry + 2));
								NativeMemory2.WriteByte(target, offset + 2, NativeMemory2.ReadByte(palette, entry + 1));
								x++;
								offset += 3;
							}
						}
						else
						{
							int x = 0;
							int offset = 0;
							while (x < _width)
							{
								int entry = 3 * NativeMemory2.ReadByte(source, x);
								NativeMemory2.WriteByte(target, offset, NativeMemory2.ReadByte(palette, entry + 2));
								NativeMemory2.WriteByte(target, offset + 1, NativeMemory2.ReadByte(palette, entry + 1));
								NativeMemory2.WriteByte(target, offset + 2, NativeMemory2.ReadByte(palette, entry));
								x++;
								offset += 3;
							}
						}
						y++;
						target = IntPtr.Add(target, bitmapData.Stride);
						source = IntPtr.Add(source, stride);
					}
				}
				finally
				{
					bitmap.UnlockBits(bitmapData);
				}
				MemoryStream memoryStream = new MemoryStream();
				try
				{
					SaveJpeg(bitmap, memoryStream);
					// Only a non-empty result whose length fits in an int is kept. GetBuffer's
					// array can be longer than the stream, so jpegLength records the part actually
					// used, and only that much is written below.
					if (memoryStream.Length > 0 && memoryStream.Length <= int.MaxValue)
					{
						jpegLength = (int)memoryStream.Length;
						jpegData = memoryStream.GetBuffer();
					}
				}
				finally
				{
					memoryStream?.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
                bitmap.Dispose();
			}
			// Any failure while locking, copying or saving is swallowed by the catch above, which
			// leaves jpegData null and leads here to the lossless path.
			if (jpegData == null)
			{
				return EncodeLossless(writer, id, hasAlpha, pixels, stride, palette, paletteMax);
			}
		}
		writer.WriteInt16WithOperand(63u, hasAlpha ? ElementKind2.DefineBitsJpeg3 : ElementKind2.DefineBitsJpeg2);
		long lengthPosition = writer.GetPosition();
		writer.WriteUInt32(0u);
		writer.WriteUInt16(id);
		// Markers are added when the data does not begin with bytes FF D8, including data shorter
		// than 2 bytes.
		bool addMarkers = jpegData.Length < 2 || jpegData[0] != byte.MaxValue || jpegData[1] != 216;
		if (hasAlpha)
		{
			// For the alpha variant this field holds the JPEG length, plus 4 when the start
			// and end markers are added below.
			writer.WriteUInt32((uint)((addMarkers ? 4 : 0) + jpegLength));
		}
		writer.FinishByte();
		byte[] marker = null;
		if (addMarkers)
		{
			marker = new byte[2] { byte.MaxValue, 216 };
			writer.GetBaseStream().Write(marker, 0, 2);
		}
		writer.GetBaseStream().Write(jpegData, 0, jpegLength);
		if (marker != null)
		{
			marker[1] = 217;
			writer.GetBaseStream().Write(marker, 0, 2);
		}
		// dataLength starts as the JPEG length alone, without any added marker bytes, and later
		// grows by the size of the compressed alpha.
		uint dataLength = (uint)jpegLength;
		if (hasAlpha)
		{
			writer.WriteUInt16(34136);
			uint checksum = 1u;
			writer.FinishByte();
			long alphaStart = writer.GetPosition();
			Stream stream = ZlibOutputStream.Create(writer.GetBaseStream(), true);
			try
			{
				// The alpha plane is one byte per pixel, so a row here is _width bytes and chunks
				// are sized from that.
				int rowsPerChunk = GetRowsPerChunk(_width);
				int chunkBytes = _width * rowsPerChunk;
				byte[] alphaBuffer = new byte[chunkBytes];
				IntPtr row = pixels;
				int rowsDone = 0;
				do
				{
					int offset = 0;
					while (offset < chunkBytes)
					{
						// Direct pixels contribute their first byte, which is the alpha.
						// Palettized pixels contribute the first byte of their four-byte palette
						// entry.
						if (palette == IntPtr.Zero)
						{
							int x = 0;
							int source = 0;
							while (x < _width)
							{
								alphaBuffer[offset + x] = NativeMemory2.ReadByte(row, source);
								x++;
								source += 4;
							}
						}
						else
						{
							for (int j = 0; j < _width; j++)
							{
								alphaBuffer[offset + j] = NativeMemory2.ReadByte(palette, 4 * NativeMemory2.ReadByte(row, j));
							}
						}
						offset += _width;
						row = IntPtr.Add(row, stride);
					}
					stream.Write(alphaBuffer, 0, chunkBytes);
					checksum = Adler32.UpdateChecksum(checksum, alphaBuffer, 0, chunkBytes);
					rowsDone += rowsPerChunk;
					if (_height - rowsDone < rowsPerChunk)
					{
						rowsPerChunk = _height - rowsDone;
						chunkBytes = _width * rowsPerChunk;
					}
				}
				while (rowsPerChunk > 0);
			}
			finally
			{
				stream?.Dispose();
			}
			dataLength += (uint)(writer.GetPosition() - alphaStart);
			writer.WriteUInt32BigEndian(checksum);
		}
		uint tagLength = (uint)(writer.GetPosition() - (lengthPosition + 4));
		writer.WriteUInt32At(lengthPosition, tagLength);
		return new CompactId(id, lengthPosition - 2, 6 + tagLength, dataLength);
	}

	/// <summary>
	/// Makes the same choice as the other Encode but has no JPEG preference. The palette is not
	/// passed on, so the JPEG path reads the pixels as direct colour.
	/// </summary>
	public CompactId Encode(PackedBitWriter writer, ushort id, byte[] jpegData, bool hasAlpha, IntPtr pixels, int stride, IntPtr palette, int paletteMax, IntPtr mask, int maskStride, IntPtr maskPalette, int maskPaletteMax)
	{
		if (jpegData == null && (palette != IntPtr.Zero || _width < 8 || _height < 8))
		{
			return EncodeLossless(writer, id, hasAlpha, pixels, stride, palette, paletteMax, mask, maskStride, maskPalette, maskPaletteMax);
		}
		return EncodeJpeg(writer, id, jpegData, hasAlpha, pixels, stride, mask, maskStride, maskPalette, maskPaletteMax);
	}

	/// <summary>
	/// Always outputs four-byte pixels with alpha first, combining each pixel's own alpha, if it
	/// has one, with a mask sample. A mask sample is the first byte of a four-byte mask pixel. When
	/// a mask palette is given, it is instead the level of the entry that a one-byte mask index
	/// selects.
	/// </summary>
	private CompactId EncodeLossless(PackedBitWriter writer, ushort id, bool hasAlpha, IntPtr pixels, int stride, IntPtr palette, int paletteMax, IntPtr mask, int maskStride, IntPtr maskPalette, int maskPaletteMax)
	{
		int rowBytes = 4 * _width;
		writer.WriteInt16WithOperand(63u, ElementKind2.DefineBitsLossless2);
		long lengthPosition = writer.GetPosition();
		writer.WriteUInt32(0u);
		writer.WriteUInt16(id);
		writer.WriteByte(5);
		writer.WriteUInt16(_width);
		writer.WriteUInt16(_height);
		writer.WriteUInt16(34136);
		uint checksum = 1u;
		writer.FinishByte();
		long dataStart = writer.GetPosition();
		Stream stream = ZlibOutputStream.Create(writer.GetBaseStream(), true);
		try
		{
			int rowsPerChunk = GetRowsPerChunk(rowBytes);
			int chunkBytes = rowBytes * rowsPerChunk;
			byte[] buffer = new byte[chunkBytes];
			byte[] colors = null;
			if (palette != IntPtr.Zero)
			{
				if (paletteMax > 255)
				{
					paletteMax = 255;
				}
				// Both colour tables hold 256 entries whatever paletteMax is, so any index byte
				// stays in range; entries past paletteMax read as zero.
				colors = new byte[hasAlpha ? 1024 : 768];
				NativeMemory2.CopyBytes(palette, colors, 0, hasAlpha ? (4 * (paletteMax + 1)) : (3 * (paletteMax + 1)));
			}
			byte[] maskLevels = null;
			if (maskPalette != IntPtr.Zero)
			{
				if (maskPaletteMax > 255)
				{
					maskPaletteMax = 255;
				}
				// Each level is the first byte of a four-byte mask palette entry; levels past
				// maskPaletteMax stay zero.
				maskLevels = new byte[256];
				for (int j = 0; j <= maskPaletteMax; j++)
				{
					maskLevels[j] = NativeMemory2.ReadByte(maskPalette, 4 * j);
				}
			}
			IntPtr row = pixels;
			IntPtr maskRow = mask;
			int rowsDone = 0;
			do
			{
				int offset = 0;
				while (offset < chunkBytes)
				{
					if (colors != null && hasAlpha)
					{
						int x = 0;
						int target = offset;
						while (x < _width)
						{
							uint entry = 4u * NativeMemory2.ReadByte(row, x);
							// coverage is the palette alpha times the mask level, from 0 to 65025.
							// The thresholds match the rounding below: (64898 + 127) / 255 = 255
							// and (127 + 127) / 255 = 0. For example, alpha 200 with mask 128
							// gives 25600, which rounds to 100.
							uint coverage = colors[entry] * (uint)((maskLevels == null) ? NativeMemory2.ReadByte(maskRow, 4 * x) : maskLevels[NativeMemory2.ReadByte(maskRow, x)]);
							if (coverage >= 64898)
							{
								buffer[target] = byte.MaxValue;
								buffer[target + 1] = colors[entry + 1];
								buffer[target + 2] = colors[entry + 2];
								buffer[target + 3] = colors[entry + 3];
							}
							else if (coverage <= 127)
							{
								buffer[target] = 0;
								buffer[target + 1] = 0;
								buffer[target + 2] = 0;
								buffer[target + 3] = 0;
							}
							else
							{
								byte alpha = (buffer[target] = (byte)((coverage + 127) / 255u));
								buffer[target + 1] = (byte)((uint)(colors[entry + 1] * alpha + 127) / 255u);
								buffer[target + 2] = (byte)((uint)(colors[entry + 2] * alpha + 127) / 255u);
								buffer[target + 3] = (byte)((uint)(colors[entry + 3] * alpha + 127) / 255u);
							}
							x++;
							target += 4;
						}
					}
					else if (colors != null)
					{
						int x = 0;
						int target = offset;
						while (x < _width)
						{
							uint entry = 3u * NativeMemory2.ReadByte(row, x);
							// Without palette alpha, the mask level alone becomes the pixel's
							// alpha and drives the premultiply.
							byte alpha = (maskLevels == null) ? NativeMemory2.ReadByte(maskRow, 4 * x) : maskLevels[NativeMemory2.ReadByte(maskRow, x)];
							buffer[target] = alpha;
							if (alpha >= byte.MaxValue)
							{
								buffer[target + 1] = colors[entry];
								buffer[target + 2] = colors[entry + 1];
								buffer[target + 3] = colors[entry + 2];
							}
							else if (alpha <= 0)
							{
								buffer[target + 1] = 0;
								buffer[target + 2] = 0;
								buffer[target + 3] = 0;
							}
							else
							{
								buffer[target + 1] = (byte)((uint)(colors[entry] * alpha + 127) / 255u);
								buffer[target + 2] = (byte)((uint)(colors[entry + 1] * alpha + 127) / 255u);
								buffer[target + 3] = (byte)((uint)(colors[entry + 2] * alpha + 127) / 255u);
							}
							x++;
							target += 4;
						}
					}
					else if (hasAlpha)
					{
						int x = 0;
						int target = offset;
						int source = 0;
						while (x < _width)
						{
							// Combines the alpha of a direct four-byte pixel with the mask in the
							// same way as the palette case above.
							uint coverage = NativeMemory2.ReadByte(row, source) * (uint)((maskLevels == null) ? NativeMemory2.ReadByte(maskRow, 4 * x) : maskLevels[NativeMemory2.ReadByte(maskRow, x)]);
							if (coverage >= 64898)
							{
								buffer[target] = byte.MaxValue;
								buffer[target + 1] = NativeMemory2.ReadByte(row, source + 1);
								buffer[target + 2] = NativeMemory2.ReadByte(row, source + 2);
								buffer[target + 3] = NativeMemory2.ReadByte(row, source + 3);
							}
							else if (coverage <= 127)
							{
								buffer[target] = 0;
								buffer[target + 1] = 0;
								buffer[target + 2] = 0;
								buffer[target + 3] = 0;
							}
							else
							{
								byte alpha = (buffer[target] = (byte)((coverage + 127) / 255u));
								buffer[target + 1] = (byte)((uint)(NativeMemory2.ReadByte(row, source + 1) * alpha + 127) / 255u);
								buffer[target + 2] = (byte)((uint)(NativeMemory2.ReadByte(row, source + 2) * alpha + 127) / 255u);
								buffer[target + 3] = (byte)((uint)(NativeMemory2.ReadByte(row, source + 3) * alpha + 127) / 255u);
							}
							x++;
							target += 4;
							source += 4;
						}
					}
					else
					{
						int x = 0;
						int target = offset;
						int source = 0;
						while (x < _width)
						{
							byte alpha = (maskLevels == null) ? NativeMemory2.ReadByte(maskRow, 4 * x) : maskLevels[NativeMemory2.ReadByte(maskRow, x)];
							buffer[target] = alpha;
							if (alpha >= byte.MaxValue)
							{
								buffer[target + 1] = NativeMemory2.ReadByte(row, source);
								buffer[target + 2] = NativeMemory2.ReadByte(row, source + 1);
								buffer[target + 3] = NativeMemory2.ReadByte(row, source + 2);
							}
							else if (alpha <= 0)
							{
								buffer[target + 1] = 0;
								buffer[target + 2] = 0;
								buffer[target + 3] = 0;
							}
							else
							{
								buffer[target + 1] = (byte)((uint)(NativeMemory2.ReadByte(row, source) * alpha + 127) / 255u);
								buffer[target + 2] = (byte)((uint)(NativeMemory2.ReadByte(row, source + 1) * alpha + 127) / 255u);
								buffer[target + 3] = (byte)((uint)(NativeMemory2.ReadByte(row, source + 2) * alpha + 127) / 255u);
							}
							x++;
							target += 4;
							source += 3;
						}
					}
					offset += rowBytes;
					row = IntPtr.Add(row, stride);
					// The mask has its own stride and advances in step with the pixel rows.
					maskRow = IntPtr.Add(maskRow, maskStride);
				}
				stream.Write(buffer, 0, chunkBytes);
				checksum = Adler32.UpdateChecksum(checksum, buffer, 0, chunkBytes);
				rowsDone += rowsPerChunk;
				if (_height - rowsDone < rowsPerChunk)
				{
					rowsPerChunk = _height - rowsDone;
					chunkBytes = rowBytes * rowsPerChunk;
				}
			}
			while (rowsPerChunk > 0);
		}
		finally
		{
			stream?.Dispose();
		}
		uint compressedLength = (uint)(writer.GetPosition() - dataStart);
		writer.WriteUInt32BigEndian(checksum);
		uint tagLength = (uint)(writer.GetPosition() - (lengthPosition + 4));
		writer.WriteUInt32At(lengthPosition, tagLength);
		return new CompactId(id, lengthPosition - 2, 6 + tagLength, compressedLength);
	}

	/// <summary>
	/// Always writes the alpha JPEG kind and adds start and end markers around the data, whatever
	/// it begins with. The alpha plane after it comes from the mask, multiplied by pixel alpha when
	/// hasAlpha is set. On failure it falls back to lossless with no palette.
	/// </summary>
	private CompactId EncodeJpeg(PackedBitWriter writer, ushort id, byte[] jpegData, bool hasAlpha, IntPtr pixels, int stride, IntPtr mask, int maskStride, IntPtr maskPalette, int maskPaletteMax)
	{
		int jpegLength = 0;
		if (jpegData != null)
		{
			jpegLength = jpegData.Length;
			if (jpegLength <= 0)
			{
				jpegData = null;
			}
		}
		if (jpegData == null)
		{
			Bitmap bitmap = new Bitmap(_width, _height, PixelFormat.Format24bppRgb);
			try
			{
				BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
				try
				{
					IntPtr target = bitmapData.Scan0;
					IntPtr source = pixels;
					int y = 0;
					while (y < _height)
					{
						if (hasAlpha)
						{
							int x = 0;
							int offset = 0;
							while (x < _width)
							{
								NativeMemory2.WriteByte(target, offset, NativeMemory2.ReadByte(source, offset + x + 3));
								NativeMemory2.WriteByte(target, offset + 1, NativeMemory2.ReadByte(source, offset + x + 2));
								NativeMemory2.WriteByte(target, offset + 2, NativeMemory2.ReadByte(source, offset + x + 1));
								x++;
								offset += 3;
							}
						}
						else
						{
							int x = 0;
							int offset = 0;
							while (x < _width)
							{
								NativeMemory2.WriteByte(target, offset, NativeMemory2.ReadByte(source, offset + 2));
								NativeMemory2.WriteByte(target, offset + 1, NativeMemory2.ReadByte(source, offset + 1));
								NativeMemory2.WriteByte(target, offset + 2, NativeMemory2.ReadByte(source, offset));
								x++;
								offset += 3;
							}
						}
						y++;
						target = IntPtr.Add(target, bitmapData.Stride);
						source = IntPtr.Add(source, stride);
					}
				}
				finally
				{
					bitmap.UnlockBits(bitmapData);
				}
				MemoryStream memoryStream = new MemoryStream();
				try
				{
					SaveJpeg(bitmap, memoryStream);
					if (memoryStream.Length > 0 && memoryStream.Length <= int.MaxValue)
					{
						jpegLength = (int)memoryStream.Length;
						jpegData = memoryStream.GetBuffer();
					}
				}
				finally
				{
					memoryStream?.Dispose();
				}
			}
			catch
			{
			}
			finally
			{
                bitmap.Dispose();
			}
			if (jpegData == null)
			{
				return EncodeLossless(writer, id, hasAlpha, pixels, stride, IntPtr.Zero, 0, mask, maskStride, maskPalette, maskPaletteMax);
			}
		}
		writer.WriteInt16WithOperand(63u, ElementKind2.DefineBitsJpeg3);
		long lengthPosition = writer.GetPosition();
		writer.WriteUInt32(0u);
		writer.WriteUInt16(id);
		// The extra 4 bytes are the two 2-byte markers written around the data.
		writer.WriteUInt32((uint)(4 + jpegLength));
		writer.FinishByte();
		byte[] marker = new byte[2] { byte.MaxValue, 216 };
		writer.GetBaseStream().Write(marker, 0, 2);
		writer.GetBaseStream().Write(jpegData, 0, jpegLength);
		marker[1] = 217;
		writer.GetBaseStream().Write(marker, 0, 2);
		writer.WriteUInt16(34136);
		uint checksum = 1u;
		writer.FinishByte();
		long alphaStart = writer.GetPosition();
		Stream stream = ZlibOutputStream.Create(writer.GetBaseStream(), true);
		try
		{
			int rowsPerChunk = GetRowsPerChunk(_width);
			int chunkBytes = _width * rowsPerChunk;
			byte[] alphaBuffer = new byte[chunkBytes];
			byte[] maskLevels = null;
			if (maskPalette != IntPtr.Zero)
			{
				if (maskPaletteMax > 255)
				{
					maskPaletteMax = 255;
				}
				maskLevels = new byte[256];
				for (int j = 0; j <= maskPaletteMax; j++)
				{
					maskLevels[j] = NativeMemory2.ReadByte(maskPalette, 4 * j);
				}
			}
			IntPtr row = pixels;
			IntPtr maskRow = mask;
			int rowsDone = 0;
			do
			{
				int offset = 0;
				while (offset < chunkBytes)
				{
					if (hasAlpha)
					{
						int x = 0;
						int source = 0;
						while (x < _width)
						{
							// Coverage is rounded to a byte with the same formula and shortcut
							// thresholds as the lossless path.
							uint coverage = NativeMemory2.ReadByte(row, source) * (uint)((maskLevels == null) ? NativeMemory2.ReadByte(maskRow, 4 * x) : maskLevels[NativeMemory2.ReadByte(maskRow, x)]);
							if (coverage >= 64898)
							{
								alphaBuffer[offset + x] = byte.MaxValue;
							}
							else if (coverage <= 127)
							{
								alphaBuffer[offset + x] = 0;
							}
							else
							{
								alphaBuffer[offset + x] = (byte)((coverage + 127) / 255u);
							}
							x++;
							source += 4;
						}
					}
					else
					{
						int x = 0;
						while (x < _width)
						{
							alphaBuffer[offset + x] = ((maskLevels == null) ? NativeMemory2.ReadByte(maskRow, 4 * x) : maskLevels[NativeMemory2.ReadByte(maskRow, x)]);
							x++;
						}
					}
					offset += _width;
					row = IntPtr.Add(row, stride);
					maskRow = IntPtr.Add(maskRow, maskStride);
				}
				stream.Write(alphaBuffer, 0, chunkBytes);
				checksum = Adler32.UpdateChecksum(checksum, alphaBuffer, 0, chunkBytes);
				rowsDone += rowsPerChunk;
				if (_height - rowsDone < rowsPerChunk)
				{
					rowsPerChunk = _height - rowsDone;
					chunkBytes = _width * rowsPerChunk;
				}
			}
			while (rowsPerChunk > 0);
		}
		finally
		{
			stream?.Dispose();
		}
		// The payload length counts the JPEG bytes and the compressed alpha, but not the added
		// markers or the checksum.
		uint dataLength = (uint)jpegLength + (uint)(writer.GetPosition() - alphaStart);
		writer.WriteUInt32BigEndian(checksum);
		uint tagLength = (uint)(writer.GetPosition() - (lengthPosition + 4));
		writer.WriteUInt32At(lengthPosition, tagLength);
		return new CompactId(id, lengthPosition - 2, 6 + tagLength, dataLength);
	}
}
