/*
 * Writes one bitmap into a SwfWriter as a single SWF image tag. The tag holds either
 * zlib-compressed lossless pixels, or JPEG bytes followed by an optional zlib-compressed alpha
 * plane. Width, Height and JpegQuality are set first, then one of the two public WriteTo overloads
 * picks the lossless or JPEG writer; one overload takes a color table for indexed pixels, the
 * other a separate mask image whose alpha is multiplied in. When no JPEG bytes are given, the JPEG
 * writers copy the pixels into a GDI+ 24-bit bitmap and encode it through SaveJpeg, falling back
 * to the lossless writer if that yields nothing. Each writer reserves a four-byte length, streams
 * any compressed rows in chunks sized by GetStep with a running Adler-32 sum, then patches the
 * length and returns a DefineBitsId with the tag's position and sizes.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite {

	/// <summary>
	/// Keeps no state besides size and quality; pixel buffers, strides and tables are passed to
	/// each call and read through raw pointers, so they must stay valid and cover at least _width
	/// by _height pixels for the whole call.
	/// </summary>
	internal sealed class DefineBits {

/////////////////////////////////////////////////////////////////////
//
// Private Data
//
/////////////////////////////////////////////////////////////////////

		private ushort _width;
		/// <summary>
		/// Besides being written into the tag, the height ends every row loop and caps the chunk
		/// size in GetStep.
		/// </summary>
		private ushort _height;

		/// <summary>
		/// Passed to the encoder only when it lies in 0..100; an instance that never sets it keeps
		/// 0, which is in range, so the encoder is asked for quality 0.
		/// </summary>
		private int _jpegQuality;

/////////////////////////////////////////////////////////////////////
//
// Public Properties
//
/////////////////////////////////////////////////////////////////////

		public ushort Width { get{ return _width; } set { _width = value; } }
		public ushort Height { get{ return _height; } set { _height = value; } }

		public int JpegQuality { get{ return _jpegQuality; } set { _jpegQuality = value; } }

/////////////////////////////////////////////////////////////////////
//
// Private Methods
//
/////////////////////////////////////////////////////////////////////

/////////////////////////////////////////////////////////////////////
// GetStep
/////////////////////////////////////////////////////////////////////
		private int GetStep(int stride){
			// Rows per chunk: a stride up to 4096 bytes makes each row its own chunk; above that
			// the count is 8192 / stride, capped by the height and raised to at least 1, so a
			// stride of 6000 gives 8192 / 6000 = 1 row.
			if(stride > 4096)
				return Math.Max(1, Math.Min(_height, 8192 / stride));
			return 1;
		}// GetStep

/////////////////////////////////////////////////////////////////////
// SaveJpeg
/////////////////////////////////////////////////////////////////////

		private void SaveJpeg(Bitmap bitmap, Stream outStream){
			// Stays null unless the quality is in 0..100 and an installed encoder's FormatID
			// matches the JPEG format GUID; null leads to the plain Save call with default encoder
			// settings.
			ImageCodecInfo jpegCodec = null;

			if (_jpegQuality >= 0 && _jpegQuality <= 100) {
				Guid formatGuid = System.Drawing.Imaging.ImageFormat.Jpeg.Guid;
				ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
				
				for (int c1 = 0; c1 < codecs.Length; c1++) {
					if (codecs[c1].FormatID == formatGuid) {
						jpegCodec = codecs[c1];
						break;
					}
				}
			}
			
			if (jpegCodec == null) {
				bitmap.Save(outStream, System.Drawing.Imaging.ImageFormat.Jpeg);
				return;
			}

			// The parameterless EncoderParameters has exactly one slot, filled here with the
			// quality as a long.
			System.Drawing.Imaging.EncoderParameters jpegParameters = new System.Drawing.Imaging.EncoderParameters();
			jpegParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)_jpegQuality);
			bitmap.Save(outStream, jpegCodec, jpegParameters);
		}// SaveJpeg

/////////////////////////////////////////////////////////////////////
//
// WriteTo methods
//
/////////////////////////////////////////////////////////////////////

/////////////////////////////////////////////////////////////////////
// WriteTo
/////////////////////////////////////////////////////////////////////
		public DefineBitsId WriteTo(SwfWriter writer, ushort characterId, 
				byte[] jpegData, bool preferJpeg, bool hasAlpha, 
				IntPtr scan0, int stride, IntPtr table, int tableMax){

			// Routing: with no JPEG bytes and no JPEG preference, indexed pixels or images
			// narrower or shorter than 8 go lossless; every other case, including larger
			// true-colour images without a preference, reaches WriteJpegTo, which encodes the
			// pixels itself when jpegData is null.
			if(jpegData == null && !preferJpeg){
				if(table != IntPtr.Zero || _width < 8 || _height < 8)//jpeg doesn't work with palette or very small areas
					return WriteLossLessTo(writer, characterId, hasAlpha, scan0, stride, table, tableMax);

				//if caller didn't specify they would prefer jpg, don't convert here, otherwise all jpg data becomes a bitmap :(
			}

			return WriteJpegTo(writer, characterId, jpegData, hasAlpha, scan0, stride, table, tableMax);

		}// WriteTo

/////////////////////////////////////////////////////////////////////
// WriteLosslessTo
/////////////////////////////////////////////////////////////////////
		private DefineBitsId WriteLossLessTo(SwfWriter writer, ushort characterId, bool hasAlpha, 
		                                     IntPtr scan0, int stride, IntPtr table, int tableMax){
				
			// Row size in the compressed data is 4 bytes per pixel for true colour, or for indices
			// the width rounded up to a multiple of 4: width 6 gives 6 + 3 - (9 % 4) = 8, and
			// width 8 stays 8.
			int arrayStride = (table == IntPtr.Zero) ? 4 * _width : _width + 3 - ((_width + 3) % 4);

			// Only the tag type records whether alpha is present; the body written below has the
			// same layout either way.
			writer.WriteTagHeader(63, hasAlpha ? SwfTagType.DefineBitsLossLess2 : SwfTagType.DefineBitsLossLess);

			// Marks where the length placeholder sits so it can be patched once the size of the
			// compressed data is known.
			long definePosition = writer.Position;
			writer.WriteUInt32(0);

			writer.WriteUInt16(characterId);
			// 3 marks one index byte per pixel and 5 four bytes per pixel, matching the row size
			// chosen above.
			writer.WriteByte(table == IntPtr.Zero ? (byte)5 : (byte)3);//format
			writer.WriteUInt16(_width);
			writer.WriteUInt16(_height);

			if(table != IntPtr.Zero){
				// The table count is one byte holding the number of entries minus one, so at most
				// 256 entries are kept.
				if(tableMax > 255)
					tableMax = 255;
				writer.WriteByte((byte)tableMax);
			}

			//this is written explicitly to avoid StreamWriter overhead
			writer.WriteUInt16(0x8558);

			// Adler-32 starts at 1 and is updated with every uncompressed byte fed to the deflate
			// stream; it is written big-endian after that stream to close the zlib data opened by
			// the two header bytes above.
			uint adler32 = 1;

			// Flush moves buffered writer output into the stream before the deflate stream writes
			// to writer.Stream directly; otherwise the header bytes could follow the compressed
			// data and deflatePosition would be wrong.
			writer.Flush();
			long deflatePosition = writer.Position;


			// Only the deflate output passes through this stream, between the zlib header above
			// and the checksum below; it is closed at the end of the using block, before
			// writer.Position is read to measure its size.
			using (Stream compressStream = ZlibCompressStream.NewSwfDeflateStream(writer.Stream, true)){
				// arrayCount is the byte size of one chunk of step rows, and the same buffer is
				// reused for every chunk.
				int step = GetStep(arrayStride);
				int arrayCount = arrayStride * step;
			
				byte[] array;

				int paletteBytes;

				// - scan line
				// - one byte palette offset if they asked (max 255)

				if(table == IntPtr.Zero){
					array = new byte[arrayCount];
				} else {
					// tableMax + 1 entries of 4 bytes with alpha or 3 without; the buffer takes
					// the larger of one chunk and the color table because it first stages the
					// table.
					int palettes = 1 + tableMax;
					paletteBytes = hasAlpha ? 4 * palettes : 3 * palettes;
					array = new byte[Math.Max(arrayCount, paletteBytes)];
					if(hasAlpha)
						for(int i = 0 ; i < paletteBytes ; i += 4){
							// Source entries keep alpha in their first byte and colour in the next
							// three; the output puts colour first and alpha last, e.g. alpha 128
							// with colour 255 gives (128 * 255 + 127) / 255 = 128.
							array[i + 3] = Marshal.ReadByte(table, i);
							// Colour is premultiplied by alpha, so fully transparent entries get
							// zero colour.
							if(array[i + 3] <= 0){
								array[i + 2] = array[i + 1] = array[i] = 0;
								//some palettes generated by libGD had nonzero values here
							}else{
								array[i + 0] = (byte)(((uint)(array[i + 3] * Marshal.ReadByte(table, i + 1) + 127)) / 255);
								array[i + 1] = (byte)(((uint)(array[i + 3] * Marshal.ReadByte(table, i + 2) + 127)) / 255);
								array[i + 2] = (byte)(((uint)(array[i + 3] * Marshal.ReadByte(table, i + 3) + 127)) / 255);
							}
						}
					else{
						// Without alpha the entries are copied unchanged, 3 bytes each.
						Marshal.Copy(table, array, 0, paletteBytes);
					}
					// The color table enters the compressed stream ahead of the pixel rows and is
					// counted in the checksum.
					compressStream.Write(array, 0, paletteBytes);
					adler32 = Adler32.Add(adler32, array, 0, paletteBytes);
				}

				// A negative stride is walked backwards with OffsetBack by its magnitude, so the
				// source rows are read in the order the stride gives.
				uint stride2 = (uint)(stride >= 0 ? stride : -stride);
				IntPtr current = scan0;
				// i2 counts the rows already written.
				int i2 = 0;
				do{
					int arrayOffset = 0;
					while(arrayOffset < arrayCount){

						if(table != IntPtr.Zero){
							// Copies the row's index bytes; exactly _width bytes are read whatever
							// the source stride.
							Marshal.Copy(current, array, arrayOffset, _width);
							// Bytes past _width must be zero, but the buffer may still hold
							// color-table bytes staged above; zeroing them in the first chunk
							// suffices because later copies write only the first _width bytes of
							// each row slot, leaving the zeros in place.
							if(i2 < step && arrayStride > _width){//force zero when encountering end of the scan line
								for(int j = _width ; j < arrayStride ; j ++)
									array[arrayOffset + j] = 0;
							}
						}else if(hasAlpha){
							
							int j = 0;
							
							int arrayPos = arrayOffset;
							int currentPos = 0;

							while(j < _width){
								// Source pixels are 4 bytes with alpha first; the output keeps
								// alpha first and premultiplies the three colour bytes, copying
								// opaque pixels and zeroing transparent ones.
								byte alpha = Marshal.ReadByte(current, currentPos);						
								array[arrayPos] = alpha;

								if(alpha >= 255){
									array[arrayPos + 1] = Marshal.ReadByte(current, currentPos + 1);
									array[arrayPos + 2] = Marshal.ReadByte(current, currentPos + 2);
									array[arrayPos + 3] = Marshal.ReadByte(current, currentPos + 3);
								}else if(alpha <= 0){
									array[arrayPos + 1] = 0;
									array[arrayPos + 2] = 0;
									array[arrayPos + 3] = 0;
								}else{//premultiply alpha
									// Rounded division by 255: alpha 64 with colour 200 gives
									// (12800 + 127) / 255 = 50.
									array[arrayPos + 1] = (byte)(((uint)(alpha * Marshal.ReadByte(current, currentPos + 1) + 127)) / 255);
									array[arrayPos + 2] = (byte)(((uint)(alpha * Marshal.ReadByte(current, currentPos + 2) + 127)) / 255);
									array[arrayPos + 3] = (byte)(((uint)(alpha * Marshal.ReadByte(current, currentPos + 3) + 127)) / 255);
								}
								j ++;
								arrayPos += 4;
								currentPos += 4;
							}
						}else{
							int j = 0;
							
							int arrayPos = arrayOffset;
							int currentPos = 0;

							while(j < _width){
								// Source pixels are 3 bytes; byte 0 of each output pixel is never
								// written, so it keeps the zero from allocation.
								array[arrayPos + 1] = Marshal.ReadByte(current, currentPos);
								array[arrayPos + 2] = Marshal.ReadByte(current, currentPos + 1);
								array[arrayPos + 3] = Marshal.ReadByte(current, currentPos + 2);

								j ++;
								arrayPos += 4;
								currentPos += 3;
							}						
						}
						
						arrayOffset += arrayStride;
						// The pointer moves by the full stride, not by the pixel bytes read, so
						// any padding at the end of a source row is skipped.
						current = (stride >= 0) ? StaticMath.Offset(current, stride2) : StaticMath.OffsetBack(current, stride2);
					}					
					
					// The whole chunk, padding included, is compressed and added to the checksum.
					compressStream.Write(array, 0, arrayCount);
					adler32 = Adler32.Add(adler32, array, 0, arrayCount);
					
					i2 += step;
					// When fewer than step rows remain, step and arrayCount shrink to the
					// remainder; once every row is written step becomes 0 and the loop ends.
					if(_height - i2 < step){
						step = _height - i2;
						arrayCount = arrayStride * step;
					}
				}while(step > 0);

			}

			// The compressed size excludes the two header bytes before deflatePosition and the
			// checksum written next.
			uint streamCount = (uint)(writer.Position - deflatePosition);

			writer.WriteUInt32BigEndian(adler32);

			// The length covers everything after the four-byte field: id, format, size, table
			// count, zlib header, compressed data and checksum.
			uint defineCount = (uint)(writer.Position - (definePosition + 4));
			writer.WriteUInt32At(definePosition, defineCount);

			// definePosition - 2 and 6 + defineCount describe the whole tag as the two bytes
			// before the length field, the length field itself and the body.
			return new DefineBitsId(characterId, definePosition - 2, 6u + defineCount, streamCount);
		}// WriteLosslessTo


/////////////////////////////////////////////////////////////////////
// WriteJpegTo
/////////////////////////////////////////////////////////////////////
		private DefineBitsId WriteJpegTo(SwfWriter writer, ushort characterId, byte[] jpegData, bool hasAlpha, 
				IntPtr scan0, int stride, IntPtr table, int tableMax){

			uint stride2 = (uint)(stride >= 0 ? stride : -stride);

			int jpegCount = 0;
			// An empty array is treated like null, so the pixels are encoded instead.
			if(jpegData != null){
				jpegCount = jpegData.Length;
				if(jpegCount <= 0)
					jpegData = null;
			}

			if(jpegData == null){//create a temporary bitmap
				// The pixels are copied into a 24-bit GDI+ bitmap so SaveJpeg can encode them; any
				// alpha is left out here and written separately below.
				Bitmap tempBitmap = new Bitmap((int)_width, (int)_height, PixelFormat.Format24bppRgb);
				try{

					BitmapData tempBits = tempBitmap.LockBits(new Rectangle(0, 0, (int)_width, (int)_height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
					try{

						// The bitmap's stride can differ from the source's, so each buffer has its
						// own pointer and step.
						uint stride3 = (uint)(tempBits.Stride >= 0 ? tempBits.Stride : -tempBits.Stride);
						IntPtr current3 = tempBits.Scan0;
						IntPtr current = scan0;
						int lineCount = 0;
						while(lineCount < _height){

							// Four-byte source pixels with alpha first: tempPointer + i + 3 equals
							// 4 * i + 3, so bytes 3, 2, 1 of each pixel are written in that order,
							// matching the blue-first byte order GDI+ uses for Format24bppRgb.
							if(table == IntPtr.Zero && hasAlpha){
								int i = 0;
								int tempPointer = 0;
								while(i < _width){
									Marshal.WriteByte(current3, tempPointer, Marshal.ReadByte(current, tempPointer + i + 3));
									Marshal.WriteByte(current3, tempPointer + 1, Marshal.ReadByte(current, tempPointer + i + 2));
									Marshal.WriteByte(current3, tempPointer + 2, Marshal.ReadByte(current, tempPointer + i + 1));
									i ++;
									tempPointer += 3;
								}
							}else if(table == IntPtr.Zero){
								int i = 0;
								int tempPointer = 0;
								while(i < _width){
									// Three-byte source pixels, with the colour bytes reversed in
									// the same way.
									Marshal.WriteByte(current3, tempPointer, Marshal.ReadByte(current, tempPointer + 2));
									Marshal.WriteByte(current3, tempPointer + 1, Marshal.ReadByte(current, tempPointer + 1));
									Marshal.WriteByte(current3, tempPointer + 2, Marshal.ReadByte(current, tempPointer));
									i ++;
									tempPointer += 3;
								}
							}else if(hasAlpha){
								int i = 0;
								int tempPointer = 0;
								while(i < _width){

									// Each index byte selects a 4-byte table entry, whose colour
									// bytes 3, 2, 1 are written while its alpha byte at 0 is
									// skipped.
									int getTable = 4 * Marshal.ReadByte(current, i);
									Marshal.WriteByte(current3, tempPointer, Marshal.ReadByte(table, getTable + 3));
									Marshal.WriteByte(current3, tempPointer + 1, Marshal.ReadByte(table, getTable + 2));
									Marshal.WriteByte(current3, tempPointer + 2, Marshal.ReadByte(table, getTable + 1));

									i ++;
									tempPointer += 3;
								}
							}else{
								int i = 0;
								int tempPointer = 0;
								while(i < _width){

									// Three-byte table entries, colour bytes reversed.
									int getTable = 3 * Marshal.ReadByte(current, i);
									Marshal.WriteByte(current3, tempPointer, Marshal.ReadByte(table, getTable + 2));
									Marshal.WriteByte(current3, tempPointer + 1, Marshal.ReadByte(table, getTable + 1));
									Marshal.WriteByte(current3, tempPointer + 2, Marshal.ReadByte(table, getTable));

									i ++;
									tempPointer += 3;
								}
							}
	
							lineCount ++;
							current3 = (tempBits.Stride >= 0) ? StaticMath.Offset(current3, stride3) : StaticMath.OffsetBack(current3, stride3);
							current = (stride >= 0) ? StaticMath.Offset(current, stride2) : StaticMath.OffsetBack(current, stride2);
						}

					}finally{
						// The bits are unlocked even if copying throws, and before the bitmap is
						// saved.
						tempBitmap.UnlockBits(tempBits);
					}

					using(MemoryStream memoryStream = new MemoryStream()){
						SaveJpeg(tempBitmap, memoryStream);
						// GetBuffer returns the stream's underlying array, which can be longer
						// than the data, so jpegCount keeps the real length and only that many
						// bytes are written later.
						if(memoryStream.Length > 0 && memoryStream.Length <= int.MaxValue){
							jpegCount = (int)memoryStream.Length;
							jpegData = memoryStream.GetBuffer();
						}
					}

				}catch{
				}finally{
					tempBitmap.Dispose();
				}

				// Any exception from locking, copying or encoding was swallowed above, so if that
				// happened or the encoder produced nothing, the image is written lossless and the
				// caller still gets a tag.
				if(jpegData == null)//still no go?
					return WriteLossLessTo(writer, characterId, hasAlpha, scan0, stride, table, tableMax);
			}

			// Jpeg3 carries an alpha plane after the JPEG bytes, Jpeg2 does not.
			writer.WriteTagHeader(63, hasAlpha ? SwfTagType.DefineBitsJpeg3 : SwfTagType.DefineBitsJpeg2);

			long definePosition = writer.Position;
			writer.WriteUInt32(0);

			writer.WriteUInt16(characterId);

			//PDFs are often missing this even if they tell us they JPG
			bool addJpegHead = jpegData.Length < 2 || jpegData[0] != 255 || jpegData[1] != 216;

			// The alpha offset is the size of the JPEG part, 4 more when markers are added: 1000
			// bytes lacking the start marker give 1004, for the 2-byte start and 2-byte end
			// markers written around the data.
			if(hasAlpha)//offset of the alpha data
				writer.WriteUInt32((uint)(addJpegHead ? 4 + jpegCount : jpegCount));

			// The flush puts the id and offset in the stream before raw bytes are written to
			// writer.Stream.
			writer.Flush();

			byte[] jpegHead = null;
			// The JPEG start-of-image marker is prepended and, once its second byte is changed,
			// reused as the end marker after the data.
			if(addJpegHead){
				jpegHead = new byte[]{255, 216};
				writer.Stream.Write(jpegHead, 0, 2);
			}

			//normal jpeg data
			writer.Stream.Write(jpegData, 0, jpegCount);

			if(jpegHead != null){//PDFs are often missing this even if they tell us they JPG
				jpegHead[1] = 217;
				writer.Stream.Write(jpegHead, 0, 2);
			}

			// The reported size starts with the JPEG byte count, excluding any added markers.
			uint streamCount = (uint)jpegCount;

			if(hasAlpha){

				//"The data format is the same as the DefineBitsLossless2 (type 36) tag, with the exception that color data is encoded with the zlib compression library (see the SWF File Format Specification, Appendix C) rather than zip." (SWF File Format Specification 2.1, Section 13, pg. 139)
				//"It appears that nothing uses any compression function but inflate, so you may save time by ignoring the other compression options." (zlib specification RFC 1950)

				writer.WriteUInt16(0x8558);

				uint adler32 = 1;

				writer.Flush();
				long deflatePosition = writer.Position;

				using (Stream compressStream = ZlibCompressStream.NewSwfDeflateStream(writer.Stream, true)){
				
					// The alpha plane is one byte per pixel, so each row is _width bytes with no
					// padding.
					int step = GetStep(_width);
					int arrayCount = _width * step;
				
					byte[] array = new byte[arrayCount];

					IntPtr current = scan0;
					int i2 = 0;
					do{
						int arrayOffset = 0;
						while(arrayOffset < arrayCount){

							// Alpha is the first byte of each 4-byte pixel, or the first byte of
							// the 4-byte table entry an index selects, and it is stored without
							// changing the colour data.
							if(table == IntPtr.Zero){
								int j = 0;
									int currentPos2 = 0;

									while(j < _width){
										array[arrayOffset + j] = Marshal.ReadByte(current, currentPos2);
										j ++;
										currentPos2 += 4;
									}
							}else{
								for(int j = 0 ; j < _width ; j++){
									array[arrayOffset + j] = Marshal.ReadByte(table, 4 * Marshal.ReadByte(current, j));
								}
							}

							arrayOffset += _width;
							current = (stride >= 0) ? StaticMath.Offset(current, stride2) : StaticMath.OffsetBack(current, stride2);
						}					
					
						compressStream.Write(array, 0, arrayCount);
						adler32 = Adler32.Add(adler32, array, 0, arrayCount);
					
						i2 += step;
						if(_height - i2 < step){
							step = _height - i2;
							arrayCount = _width * step;
						}
					}while(step > 0);

				}

				// Adds the compressed alpha size to the JPEG byte count.
				streamCount += (uint)(writer.Position - deflatePosition);

				writer.WriteUInt32BigEndian(adler32);

			}

			uint defineCount = (uint)(writer.Position - (definePosition + 4));
			writer.WriteUInt32At(definePosition, defineCount);

			return new DefineBitsId(characterId, definePosition - 2, 6u + defineCount, streamCount);
		}// WriteJpegTo

/////////////////////////////////////////////////////////////////////
// WriteTo
/////////////////////////////////////////////////////////////////////
		public DefineBitsId WriteTo(SwfWriter writer, ushort characterId, 
				byte[] jpegData, bool hasAlpha, 
				IntPtr scan0, int stride, IntPtr table, int tableMax,
				IntPtr maskScan0, int maskStride, IntPtr maskTable, int maskTableMax
				){

			// Without JPEG bytes, indexed images and those narrower or shorter than 8 go lossless;
			// all other calls go to the JPEG writer, which receives no color table and reads scan0
			// as direct pixels.
			if(jpegData == null){
				if(table != IntPtr.Zero || _width < 8 || _height < 8){//jpeg doesn't work with palette or very small areas
					return WriteLossLessTo(
						writer, characterId, hasAlpha, 
						scan0, stride, table, tableMax,
						maskScan0, maskStride, maskTable, maskTableMax);
				}
			}

			return WriteJpegTo(
				writer, characterId, jpegData, hasAlpha, 
				scan0, stride, 
				maskScan0, maskStride, maskTable, maskTableMax
				);
		}// WriteTo

/////////////////////////////////////////////////////////////////////
// WriteLosslessTo
/////////////////////////////////////////////////////////////////////
		private DefineBitsId WriteLossLessTo(SwfWriter writer, ushort characterId, bool hasAlpha, 
				IntPtr scan0, int stride, IntPtr table, int tableMax,
				IntPtr maskScan0, int maskStride, IntPtr maskTable, int maskTableMax
				){
				
			// Output is always four bytes per pixel with alpha first, since the mask supplies
			// alpha even when the source has none.
			int arrayStride = 4 * _width;//always RGBA

			writer.WriteTagHeader(63, SwfTagType.DefineBitsLossLess2);

			long definePosition = writer.Position;
			writer.WriteUInt32(0);

			writer.WriteUInt16(characterId);
			writer.WriteByte(5);//format - always 32bpp
			writer.WriteUInt16(_width);
			writer.WriteUInt16(_height);

			//this is written explicitly to avoid StreamWriter overhead
			writer.WriteUInt16(0x8558);

			uint adler32 = 1;

			writer.Flush();
			long deflatePosition = writer.Position;

			using (Stream compressStream = ZlibCompressStream.NewSwfDeflateStream(writer.Stream, true)){
				int step = GetStep(arrayStride);
				int arrayCount = arrayStride * step;
			
				byte[] array = new byte[arrayCount];

				byte[] palette = null;
				if(table != IntPtr.Zero){
					if(tableMax > 255)
						tableMax = 255;
					// Sized for all 256 entries so any index byte reads inside the array; entries
					// past tableMax stay zero.
					palette = new byte[hasAlpha ? 1024 : 768];//4 or 3 bytes x256 possible colors
					Marshal.Copy(table, palette, 0, hasAlpha ? 4 * (tableMax + 1) : 3 * (tableMax + 1));
				}

				byte[] maskTable2 = null;
				if(maskTable != IntPtr.Zero){
					if(maskTableMax > 255)
						maskTableMax = 255;
					// Only the first byte of each 4-byte mask table entry is kept as that index's
					// alpha; indices past maskTableMax map to 0.
					maskTable2 = new byte[256];//1 byte for mask alpha x256 possible colors
					for(int i = 0 ; i <= maskTableMax ; i++){
						maskTable2[i] = Marshal.ReadByte(maskTable, 4 * i);//first byte is alpha
					}
				}

				uint stride2 = (uint)(stride >= 0 ? stride : -stride);
				uint maskStride2 = (uint)(maskStride >= 0 ? maskStride : -maskStride);
				IntPtr current = scan0;
				IntPtr maskCurrent = maskScan0;
				int i2 = 0;
				do{
					int arrayOffset = 0;
					while(arrayOffset < arrayCount){

						if(palette != null && hasAlpha){
							int j = 0;
							int arrayPos = arrayOffset;
							int currentPos = 0;
							
							while(j < _width){
								
								uint getPalette = 4u * Marshal.ReadByte(current, currentPos);
								// Without a mask table, the mask alpha is the first byte of each
								// 4-byte mask pixel; with one, a one-byte index looks it up.
								// Multiplied by the palette alpha, the product lies in 0..65025.
								uint getAlpha = (uint)palette[getPalette] * (maskTable2 == null ? Marshal.ReadByte(maskCurrent, 4 * j) : (uint)maskTable2[Marshal.ReadByte(maskCurrent, j)]);

								//combine palette and mask alpha
								if(getAlpha >= 64898){
									// 64898 is the smallest product whose rounded quotient (64898
									// + 127) / 255 reaches 255, and 127 the largest whose quotient
									// is 0, so the end cases agree with the middle formula; e.g.
									// 200 * 128 = 25600 gives alpha (25600 + 127) / 255 = 100.
									array[arrayPos] = 255;
									array[arrayPos + 1] = palette[getPalette + 1];
									array[arrayPos + 2] = palette[getPalette + 2];
									array[arrayPos + 3] = palette[getPalette + 3];
								}else if(getAlpha <= 127){
									array[arrayPos] = 0;
									array[arrayPos + 1] = 0;
									array[arrayPos + 2] = 0;
									array[arrayPos + 3] = 0;
								} else {
									// Colours are premultiplied by the combined alpha, not by
									// either factor alone.
									byte newAlpha = (byte)((getAlpha + 127) / 255);
									array[arrayPos] = newAlpha;
									array[arrayPos + 1] = (byte)(((uint)(palette[getPalette + 1] * newAlpha + 127)) / 255);
									array[arrayPos + 2] = (byte)(((uint)(palette[getPalette + 2] * newAlpha + 127)) / 255);
									array[arrayPos + 3] = (byte)(((uint)(palette[getPalette + 3] * newAlpha + 127)) / 255);
								}

								j ++;
								arrayPos += 4;
								currentPos ++;
							}
						}else if(palette != null){//mask alpha only
							int j = 0;
							int arrayPos = arrayOffset;
							int currentPos = 0;
							
							while(j < _width){
								
								uint getPalette = 3u * Marshal.ReadByte(current, currentPos);//Already no alpha

								// With no palette alpha, the mask value is the pixel's alpha
								// directly.
								byte getMask = maskTable2 == null ? Marshal.ReadByte(maskCurrent, 4 * j) : maskTable2[Marshal.ReadByte(maskCurrent, j)];

								array[arrayPos] = getMask;
								if(getMask >= 255){
									array[arrayPos + 1] = palette[getPalette];
									array[arrayPos + 2] = palette[getPalette + 1];
									array[arrayPos + 3] = palette[getPalette + 2];
								}else if(getMask <= 0){
									array[arrayPos + 1] = 0;
									array[arrayPos + 2] = 0;
									array[arrayPos + 3] = 0;
								} else {
									array[arrayPos + 1] = (byte)(((uint)(palette[getPalette] * getMask + 127)) / 255);
									array[arrayPos + 2] = (byte)(((uint)(palette[getPalette + 1] * getMask + 127)) / 255);
									array[arrayPos + 3] = (byte)(((uint)(palette[getPalette + 2] * getMask + 127)) / 255);
								}

								j ++;
								arrayPos += 4;
								currentPos ++;
							}
						}else if(hasAlpha){
							int j = 0;
							
							int arrayPos = arrayOffset;
							int currentPos = 0;

							while(j < _width){
								
								// Source alpha is the first byte of each 4-byte pixel, combined
								// with the mask with the same thresholds as the palette case.
								uint getAlpha =  (uint)Marshal.ReadByte(current, currentPos) * (uint)(maskTable2 == null ? Marshal.ReadByte(maskCurrent, 4 * j) : (uint)maskTable2[Marshal.ReadByte(maskCurrent, j)]);

								//combine alpha and mask alpha
								if(getAlpha >= 64898){
									array[arrayPos] = 255;
									array[arrayPos + 1] = Marshal.ReadByte(current, currentPos + 1);
									array[arrayPos + 2] = Marshal.ReadByte(current, currentPos + 2);
									array[arrayPos + 3] = Marshal.ReadByte(current, currentPos + 3);
								}else if(getAlpha <= 127){
									array[arrayPos] = 0;
									array[arrayPos + 1] = 0;
									array[arrayPos + 2] = 0;
									array[arrayPos + 3] = 0;
								} else {
									byte newAlpha = (byte)((getAlpha + 127) / 255);
									array[arrayPos] = newAlpha;
									array[arrayPos + 1] = (byte)(((uint)(Marshal.ReadByte(current, currentPos + 1) * newAlpha + 127)) / 255);
									array[arrayPos + 2] = (byte)(((uint)(Marshal.ReadByte(current, currentPos + 2) * newAlpha + 127)) / 255);
									array[arrayPos + 3] = (byte)(((uint)(Marshal.ReadByte(current, currentPos + 3) * newAlpha + 127)) / 255);
								}

								j ++;
								arrayPos += 4;
								currentPos += 4;
							}

						}else{//mask alpha only
							int j = 0;
							int arrayPos = arrayOffset;
							int currentPos = 0;
							
							while(j < _width){
								
								// Three-byte source pixels take their alpha solely from the mask.
								byte getMask = maskTable2 == null ? Marshal.ReadByte(maskCurrent, 4 * j) : maskTable2[Marshal.ReadByte(maskCurrent, j)];

								array[arrayPos] = getMask;
								if(getMask >= 255){
									array[arrayPos + 1] = Marshal.ReadByte(current, currentPos);
									array[arrayPos + 2] = Marshal.ReadByte(current, currentPos + 1);
									array[arrayPos + 3] = Marshal.ReadByte(current, currentPos + 2);
								}else if(getMask <= 0){
									array[arrayPos + 1] = 0;
									array[arrayPos + 2] = 0;
									array[arrayPos + 3] = 0;
								} else {
									array[arrayPos + 1] = (byte)(((uint)(Marshal.ReadByte(current, currentPos) * getMask + 127)) / 255);
									array[arrayPos + 2] = (byte)(((uint)(Marshal.ReadByte(current, currentPos + 1) * getMask + 127)) / 255);
									array[arrayPos + 3] = (byte)(((uint)(Marshal.ReadByte(current, currentPos + 2) * getMask + 127)) / 255);
								}

								j ++;
								arrayPos += 4;
								currentPos += 3;
							}
						}

						arrayOffset += arrayStride;
						current = (stride >= 0) ? StaticMath.Offset(current, stride2) : StaticMath.OffsetBack(current, stride2);
						// The mask pointer moves with its own stride and direction, one row for
						// each source row.
						maskCurrent = (maskStride >= 0) ? StaticMath.Offset(maskCurrent, maskStride2) : StaticMath.OffsetBack(maskCurrent, maskStride2);
					}					
					
					compressStream.Write(array, 0, arrayCount);
					adler32 = Adler32.Add(adler32, array, 0, arrayCount);
					
					i2 += step;
					if(_height - i2 < step){
						step = _height - i2;
						arrayCount = arrayStride * step;
					}
				}while(step > 0);

			}

			uint streamCount = (uint)(writer.Position - deflatePosition);

			writer.WriteUInt32BigEndian(adler32);

			uint defineCount = (uint)(writer.Position - (definePosition + 4));
			writer.WriteUInt32At(definePosition, defineCount);

			return new DefineBitsId(characterId, definePosition - 2, 6u + defineCount, streamCount);
		}// WriteLosslessTo


/////////////////////////////////////////////////////////////////////
// WriteJpegTo
/////////////////////////////////////////////////////////////////////
		private DefineBitsId WriteJpegTo(SwfWriter writer, ushort characterId, byte[] jpegData, bool hasAlpha, 
				IntPtr scan0, int stride,
				IntPtr maskScan0, int maskStride, IntPtr maskTable, int maskTableMax
				){

			uint stride2 = (uint)(stride >= 0 ? stride : -stride);

			int jpegCount = 0;
			if(jpegData != null){
				jpegCount = jpegData.Length;
				if(jpegCount <= 0)
					jpegData = null;
			}

			if(jpegData == null){//create a temporary bitmap

				Bitmap tempBitmap = new Bitmap((int)_width, (int)_height, PixelFormat.Format24bppRgb);
				try{

					BitmapData tempBits = tempBitmap.LockBits(new Rectangle(0, 0, (int)_width, (int)_height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
					try{

						uint stride3 = (uint)(tempBits.Stride >= 0 ? tempBits.Stride : -tempBits.Stride);
						IntPtr current3 = tempBits.Scan0;
						IntPtr current = scan0;
						int lineCount = 0;
						while(lineCount < _height){

							// Colour bytes are reversed as in the table-free cases of the other
							// JPEG writer; this writer takes no color table.
							if(hasAlpha){
								int i = 0;
								int tempPointer = 0;
								while(i < _width){
									Marshal.WriteByte(current3, tempPointer, Marshal.ReadByte(current, tempPointer + i + 3));
									Marshal.WriteByte(current3, tempPointer + 1, Marshal.ReadByte(current, tempPointer + i + 2));
									Marshal.WriteByte(current3, tempPointer + 2, Marshal.ReadByte(current, tempPointer + i + 1));
									i ++;
									tempPointer += 3;
								}
							}else{
								int i = 0;
								int tempPointer = 0;
								while(i < _width){
									Marshal.WriteByte(current3, tempPointer, Marshal.ReadByte(current, tempPointer + 2));
									Marshal.WriteByte(current3, tempPointer + 1, Marshal.ReadByte(current, tempPointer + 1));
									Marshal.WriteByte(current3, tempPointer + 2, Marshal.ReadByte(current, tempPointer));
									i ++;
									tempPointer += 3;
								}
							}
	
							lineCount ++;
							current3 = (tempBits.Stride >= 0) ? StaticMath.Offset(current3, stride3) : StaticMath.OffsetBack(current3, stride3);
							current = (stride >= 0) ? StaticMath.Offset(current, stride2) : StaticMath.OffsetBack(current, stride2);
						}

					}finally{
						tempBitmap.UnlockBits(tempBits);
					}

					using(MemoryStream memoryStream = new MemoryStream()){
						SaveJpeg(tempBitmap, memoryStream);
						if(memoryStream.Length > 0 && memoryStream.Length <= int.MaxValue){
							jpegCount = (int)memoryStream.Length;
							jpegData = memoryStream.GetBuffer();
						}
					}

				}catch{
				}finally{
					tempBitmap.Dispose();
				}

				// Falls back to lossless with no color table, keeping the mask.
				if(jpegData == null)//still no go?
					return WriteLossLessTo(
						writer, characterId, hasAlpha,  
						scan0, stride, IntPtr.Zero, 0,
						maskScan0, maskStride, maskTable, maskTableMax);
			}

			// Always Jpeg3, since the mask supplies an alpha plane.
			writer.WriteTagHeader(63, SwfTagType.DefineBitsJpeg3);

			long definePosition = writer.Position;
			writer.WriteUInt32(0);

			writer.WriteUInt16(characterId);
			// Unlike the other JPEG writer, the start and end markers are always added, so the
			// offset is always 4 more than the data, e.g. 1000 JPEG bytes give 1004.
			writer.WriteUInt32((uint)(4 + jpegCount));

			writer.Flush();

			//PDFs are often missing this even if they tell us they JPG
			byte[] jpegHead2 = new byte[]{255, 216};
			writer.Stream.Write(jpegHead2, 0, 2);

			//normal jpeg data
			writer.Stream.Write(jpegData, 0, jpegCount);

			// Changing the second byte turns the same array into the end marker.
			jpegHead2[1] = 217;
			writer.Stream.Write(jpegHead2, 0, 2);

			//"The data format is the same as the DefineBitsLossless2 (type 36) tag, with the exception that color data is encoded with the zlib compression library (see the SWF File Format Specification, Appendix C) rather than zip." (SWF File Format Specification 2.1, Section 13, pg. 139)
			//"It appears that nothing uses any compression function but inflate, so you may save time by ignoring the other compression options." (zlib specification RFC 1950)

			writer.WriteUInt16(0x8558);

			uint adler32 = 1;

			writer.Flush();
			long deflatePosition = writer.Position;

			using (Stream compressStream = ZlibCompressStream.NewSwfDeflateStream(writer.Stream, true)){
				
				// One alpha byte per pixel, _width bytes per row.
				int step = GetStep(_width);
				int arrayCount = _width * step;
				
				byte[] array = new byte[arrayCount];

				byte[] maskTable2 = null;
				if(maskTable != IntPtr.Zero){
					if(maskTableMax > 255)
						maskTableMax = 255;
					maskTable2 = new byte[256];//1 byte for mask alpha x256 possible colors
					for(int i = 0 ; i <= maskTableMax ; i++){
						maskTable2[i] = Marshal.ReadByte(maskTable, 4 * i);//first byte is alpha
					}
				}

				uint maskStride2 = (uint)(maskStride >= 0 ? maskStride : -maskStride);
				IntPtr current = scan0;
				IntPtr maskCurrent = maskScan0;
				int i2 = 0;
				do{
					int arrayOffset = 0;
					while(arrayOffset < arrayCount){

						if(hasAlpha){
							int j = 0;
							int currentPos2 = 0;
 
							while(j < _width){

								//combine alpha and mask alpha
								uint getAlpha = (uint)Marshal.ReadByte(current, currentPos2) * (uint)(maskTable2 == null ? Marshal.ReadByte(maskCurrent, 4 * j) : (uint)maskTable2[Marshal.ReadByte(maskCurrent, j)]);
								// Same thresholds and rounding as the lossless mask path, but only
								// the alpha byte is stored.
								if(getAlpha >= 64898){
									array[arrayOffset + j] = 255;
								}else if(getAlpha <= 127){
									array[arrayOffset + j] = 0;
								} else {
									array[arrayOffset + j] = (byte)((getAlpha + 127) / 255);
								}

								j ++;
								currentPos2 += 4;
							}
						}else{
							int j = 0;
 
							// Without source alpha, the mask value is stored unchanged.
							while(j < _width){

								//alpha only
								array[arrayOffset + j] = maskTable2 == null ? Marshal.ReadByte(maskCurrent, 4 * j) : maskTable2[Marshal.ReadByte(maskCurrent, j)];

								j ++;
							}
						}

						arrayOffset += _width;
						current = (stride >= 0) ? StaticMath.Offset(current, stride2) : StaticMath.OffsetBack(current, stride2);
						maskCurrent = (maskStride >= 0) ? StaticMath.Offset(maskCurrent, maskStride2) : StaticMath.OffsetBack(maskCurrent, maskStride2);
					}					
					
					compressStream.Write(array, 0, arrayCount);
					adler32 = Adler32.Add(adler32, array, 0, arrayCount);
					
					i2 += step;
					if(_height - i2 < step){
						step = _height - i2;
						arrayCount = _width * step;
					}
				}while(step > 0);
			}

			// The reported size counts the JPEG bytes plus the compressed alpha, not the added
			// markers, zlib header or checksum.
			uint streamCount = (uint)jpegCount + (uint)(writer.Position - deflatePosition);

			writer.WriteUInt32BigEndian(adler32);

			uint defineCount = (uint)(writer.Position - (definePosition + 4));
			writer.WriteUInt32At(definePosition, defineCount);

			return new DefineBitsId(characterId, definePosition - 2, 6u + defineCount, streamCount);
		}// WriteJpegTo
	}// DefineBits
}// namespace
