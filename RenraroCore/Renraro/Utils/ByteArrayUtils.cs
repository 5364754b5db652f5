using System.IO;

namespace Renraro.Utils
{
    public static class ByteArrayUtils
    {
        /// <summary>
        /// The checksum binaries are compared by, computed as SQL Server's BINARY_CHECKSUM does it:
        /// the running value is rotated left by four bits and each byte xor-ed in.
        /// </summary>
        public static int GetSqlServerBinaryChecksum(byte[] data)
        {
            uint checksum = 0;
            foreach (byte b in data)
                checksum = ((checksum << 4) | (checksum >> 28)) ^ b;
            return unchecked((int)checksum);
        }

        /// <summary>The checksum of the stream from its position to its end.</summary>
        public static int GetSqlServerBinaryChecksum(Stream data)
        {
            return GetSqlServerBinaryChecksum(StreamUtils.GetBinaryData(data));
        }
    }
}
