/*
 * Writes big-endian data as the counterpart of MacBinaryReader. 16- and 32-bit integers are
 * byte-swapped before the little-endian BinaryWriter writes them, and 64-bit writes throw. Helpers
 * write 4-character codes, strings, and byte blocks padded to an even length.
 */
namespace WebAlvetor.ABCpdf8.Internal {
	using System;
	using System.Text;
    using System.IO;
    
    internal sealed class MacBinaryWriter : BinaryWriter {

		public MacBinaryWriter(Stream input) : base(input) {}
		
		public override void Write(Int16 v) {
			base.Write((Int16)SwapUInt16((UInt16)v));
		}

		public override void Write(UInt16 v) {
			base.Write(SwapUInt16(v));
		}

		public override void Write(Int32 v) {
			base.Write((Int32)SwapUInt32((UInt32)v));
		}

		public override void Write(UInt32 v) {
			base.Write(SwapUInt32(v));
		}

		public override void Write(Int64 v) {
			throw new NotSupportedException();
		}

		public override void Write(UInt64 v) {
			throw new NotSupportedException();
		}
        /// <summary>
        /// Writes exactly the first four ASCII bytes of code, so code needs at least four
        /// characters for this Write to succeed.
        /// </summary>
        public void Write4CC(string code) {
            byte[] bytes = Encoding.ASCII.GetBytes(code);
            Write(bytes, 0, 4);
        }
        public void WritePString(string val) {
            // Strings longer than 255 characters are cut to 255 bytes so the length fits in one
            // byte; Write(size) resolves to the single-byte overload.
            byte size = (byte)Math.Min(val.Length, 255);
            byte[] bytes = Encoding.ASCII.GetBytes(val);
            Write(size);
            Write(bytes, 0, size);
            if ((size + 1) % 2 == 1) {
                Write((byte)0);
            }
        }
        public void WriteCString(string val) {
            byte[] bytes = Encoding.ASCII.GetBytes(val);
            Write(bytes, 0, bytes.Length);
            Write((byte)0);
        }
        public void WriteBytesPadded(byte[] data) {
            Write(data, 0, data.Length);
            if (data.Length % 2 == 1) {
                Write((byte)0);
            }
        }
		internal static UInt16 SwapUInt16(UInt16 v) {
			return (UInt16)((v & 0xff00) >> 8 | (v & 0x00ff) << 8);
		}
		
		internal static UInt32 SwapUInt32(UInt32 v) {
			return ((v & 0xff000000) >> 24 | (v & 0x00ff0000) >> 8 | (v & 0x0000ff00) << 8 | (v & 0x000000ff) << 24);
		}
    }
}
