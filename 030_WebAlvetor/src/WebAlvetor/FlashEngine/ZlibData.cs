/*
 * Holds a zlib stream and inflates it on request. Decompress checks the two-byte header, then
 * skips it and feeds the rest to DeflateStream, filling a buffer of the caller's expected size;
 * length comes back as the number of bytes actually read. The inflated bytes are returned and not
 * stored; DecompressedData only holds what a caller sets.
 */
using System.IO;
using System.IO.Compression;

namespace WebAlvetor.FlashEngine
{
    sealed class ZlibData
    {
        byte[] _compressedData;
        byte[] _decompressedData;

        public ZlibData(byte[] compressedData)
        {
            _compressedData = compressedData;
        }

        public byte[] CompressedData
        {
            get
            {
                return _compressedData;
            }
            set
            {
                _compressedData = value;
            }
        }

        public byte[] DecompressedData
        {
            get
            {
                return _decompressedData;
            }
            set
            {
                _decompressedData = value;
            }
        }

        public byte[] Decompress(ref int length)
        {
            var fC = BitStream.ToBigEndianUInt16(_compressedData, 0);
            // Read big-endian, a valid zlib header is a multiple of 31.
            if (fC % 31 != 0)
            {
                throw new InvalidDataException("Suspect zlib compressed data.");
            }
            // Only the deflate method without a preset dictionary passes; the combined mask is
            // tried first, and the inner checks report which of the two parts failed.
            if ((fC & 3872) != 2048)
            {
                if ((fC & 3840) != 2048)
                {
                    throw new InvalidDataException("Suspect zlib CM compression method.");
                }
                if ((fC & 32) != 0)
                {
                    throw new InvalidDataException("Suspect zlib FDICT preset dictionary.");
                }
            }
            var buffer = new byte[length];
            using (var deflateStream = new DeflateStream(new MemoryStream(_compressedData, 2, (_compressedData.Length - 2)), CompressionMode.Decompress))
            {
                // Reads until the buffer is full or the data ends.
                length = deflateStream.ReadAtLeast(buffer, length, false);
            }
            return buffer;
        }
    }
}
