/*
 * Copies a bitmap's pixels into a byte array that starts with a 16-byte header of four ints (two
 * tag words, the width and the height) followed by tightly packed pixel rows. Each method locks
 * the bitmap read-only in a fixed 24- or 32-bit format, copies it row by row while skipping the
 * stride padding, then unlocks it before returning.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace WebAlvetor.ABCpdf8.Internal {
	internal static class ImageUtils {
		// extract 24-bit rgb data from a bitmap
		internal unsafe static byte[] GetRGBData(Bitmap bitmap) {
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			int lineLen = data.Width * 3;
			// Rows can be padded, so Stride may exceed the packed row length; a 5-pixel-wide image
			// has 15 bytes of pixels in a 16-byte stride, giving lineDif 1.
			int lineDif = data.Stride - lineLen;
			int blockLen = lineLen * data.Height;
			byte[] ret = new byte[blockLen + 16];
			fixed (byte* retBuf = ret) {
				byte* cur = (byte*)data.Scan0.ToPointer();
				byte* dst = retBuf + 16;
				int* hdr = (int*)retBuf;
				hdr[0] = 0x41424370; // 'ABCp'
				hdr[1] = 0x52474220; // 'RGB '
				hdr[2] = data.Width;
				hdr[3] = data.Height;
				int i = data.Height;
				while (i-- > 0) {
					int j = data.Width;
					while (j-- > 0) {
						// Locked 24-bit data stores each pixel as blue, green, red, so the bytes
						// are swapped into red, green, blue order.
						dst[0] = cur[2];
						dst[1] = cur[1];
						dst[2] = cur[0];
						cur += 3;
						dst += 3;
					}
					cur += lineDif;
				}
			}
			bitmap.UnlockBits(data);
			return ret;
		}

		// extract 24-bit rgb data followed by an 8-bit alpha plane from a bitmap
		internal unsafe static byte[] GetRGBAData(Bitmap bitmap) {
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int lineLen = data.Width * 4;
			int lineDif = data.Stride - lineLen;
			int blockLen = lineLen * data.Height;
			byte[] ret = new byte[blockLen + 16];
			fixed (byte* retBuf = ret) {
				byte* cur = (byte*)data.Scan0.ToPointer();
				byte* dst = retBuf + 16;
				// The alpha plane starts right after all the RGB triples; for a 2x2 image it
				// begins 12 bytes after dst.
				byte* alpha = dst + data.Width * data.Height * 3;
				int* hdr = (int*)retBuf;
				hdr[0] = 0x41424370; // 'ABCp'
				hdr[1] = 0x52474241; // 'RGBA'
				hdr[2] = data.Width;
				hdr[3] = data.Height;
				int i = data.Height;
				while (i-- > 0) {
					int j = data.Width;
					while (j-- > 0) {
						dst[0] = cur[2];
						dst[1] = cur[1];
						dst[2] = cur[0];
						alpha[0] = cur[3];
						cur += 4;
						dst += 3;
						alpha += 1;
					}
					cur += lineDif;
				}
			}
			bitmap.UnlockBits(data);
			return ret;
		}
	}
}
