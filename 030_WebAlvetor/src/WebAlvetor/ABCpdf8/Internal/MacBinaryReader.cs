/*
 * Reads big-endian data. The 16- and 32-bit integer reads of BinaryReader are overridden to swap
 * byte order, and 64-bit reads are refused. Helpers read 4-character codes, length-prefixed and
 * zero-terminated ASCII strings, and byte blocks padded to an even length.
 */
namespace WebAlvetor.ABCpdf8.Internal {
	
	using System;
	using System.Text;
    using System.IO;
    using System.Collections.Generic;
    
    internal sealed class MacBinaryReader : BinaryReader {

		public MacBinaryReader(Stream input) : base(input) {}
		
		/// <summary>
		/// Calls base.ReadUInt16 rather than the override, so the bytes are swapped exactly once;
		/// stream bytes 12 34 give 0x1234.
		/// </summary>
		public override Int16 ReadInt16() {
			return (short)SwapUInt16(base.ReadUInt16());
		}

		public override UInt16 ReadUInt16() {
			return SwapUInt16(base.ReadUInt16());
		}

		public override Int32 ReadInt32() {
			return (int)SwapUInt32(base.ReadUInt32());
		}

		public override UInt32 ReadUInt32() {
			return SwapUInt32(base.ReadUInt32());
		}

		public override Int64 ReadInt64() {
			throw new NotSupportedException();
		}

		public override UInt64 ReadUInt64() {
			throw new NotSupportedException();
		}

        public string Read4CC() {
            byte[] bytes = ReadBytes(4);
            return Encoding.ASCII.GetString(bytes);
        }

        public string ReadPString() {
            byte size = ReadByte();
            byte[] bytes = ReadBytes(size);
            // The length byte plus the text must end on an even count. An even size such as 4 (5
            // bytes in all) is therefore followed by one pad byte, which is skipped.
            if ((size + 1) % 2 == 1) {
                ReadByte();
            }
            return Encoding.ASCII.GetString(bytes);
        }

        public string ReadCString() {
            List<byte> sBytes = new List<byte>();
            byte sValue;
            while ((sValue = ReadByte()) != 0) {
                sBytes.Add(sValue);
            }
            return Encoding.ASCII.GetString(sBytes.ToArray());
        }

        public byte[] ReadBytesPadded(int count) {
            byte[] sData = this.ReadBytes(count);
            if (count % 2 == 1) {
                this.ReadByte();
            }
            return sData;
        }

		internal static UInt16 SwapUInt16(UInt16 v) {
			return (UInt16)((v & 0xff00) >> 8 | (v & 0x00ff) << 8);
		}
		
		internal static UInt32 SwapUInt32(UInt32 v) {
			return ((v & 0xff000000) >> 24 | (v & 0x00ff0000) >> 8 | (v & 0x0000ff00) << 8 | (v & 0x000000ff) << 24);
		}
    }
}
