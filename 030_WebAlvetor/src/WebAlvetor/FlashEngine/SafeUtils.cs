/*
 * Forwards reads, writes and copies between managed code and raw memory addresses one-to-one to
 * System.Runtime.InteropServices.Marshal. It adds no checks, so each call behaves and throws
 * exactly as the Marshal method it wraps. The address plus the offset must point into memory the
 * caller owns for the full size read or written.
 */
namespace WebAlvetor.FlashEngine {
	internal static class SafeUtils {
		public static byte Marshal_ReadByte(System.IntPtr p) {
			return System.Runtime.InteropServices.Marshal.ReadByte(p);
		}

		public static byte Marshal_ReadByte(System.IntPtr p, int offset) {
			return System.Runtime.InteropServices.Marshal.ReadByte(p, offset);
		}

		public static int Marshal_ReadInt32(System.IntPtr p, int offset) {
			return System.Runtime.InteropServices.Marshal.ReadInt32(p, offset);
		}

		public static long Marshal_ReadInt64(System.IntPtr p, int offset) {
			return System.Runtime.InteropServices.Marshal.ReadInt64(p, offset);
		}

		public static void Marshal_WriteByte(System.IntPtr p, int offset, byte v) {
			System.Runtime.InteropServices.Marshal.WriteByte(p, offset, v);
		}

		public static void Marshal_WriteInt16(System.IntPtr p, int offset, short v) {
			System.Runtime.InteropServices.Marshal.WriteInt16(p, offset, v);
		}

		/// <summary>
		/// Copies length bytes from source[index] onward to dest. Marshal checks the array range,
		/// but it cannot check the size of the memory at dest.
		/// </summary>
		public static void Marshal_Copy(byte[] source, int index, System.IntPtr dest, int length) {
			System.Runtime.InteropServices.Marshal.Copy(source, index, dest, length);
		}

		public static void Marshal_Copy(System.IntPtr source, byte[] dest, int index, int length) {
			System.Runtime.InteropServices.Marshal.Copy(source, dest, index, length);
		}
	}
}
