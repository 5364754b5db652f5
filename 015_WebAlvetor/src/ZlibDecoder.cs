/*
 * Inflates zlib-wrapped data: Decompress checks the two-byte header, then inflates the bytes after
 * it into a new buffer of the length the caller gives.
 */
using System.IO;
using System.IO.Compression;
using WebAlvetor.IG.Atoms;

internal sealed class ZlibDecoder
{
    private byte[] compressedData;
    private byte[] decodedData;
    public ZlibDecoder(byte[] data) => compressedData = data;
    public byte[] GetCompressedData() => compressedData;
    public void SetCompressedData(byte[] value) => compressedData = value;
    public byte[] GetDecodedData() => decodedData;
    public void SetDecodedData(byte[] value) => decodedData = value;
    public byte[] Decompress(ref int length)
    {
        var header = BinaryStreamReader.ReadUInt16BigEndian(compressedData, 0);
        // The zlib header, read big-endian, must be a multiple of 31; for example 0x789C = 30876 =
        // 31 × 996.
        if (header % 31 != 0)
            throw new InvalidDataException(StringTable.adwg(1990504000));
        // Mask 3872 covers the compression-method nibble and the preset-dictionary bit, and only
        // method 8 with no dictionary passes; the inner checks choose which error to throw.
        if ((header & 3872) != 2048)
        {
            if ((header & 3840) != 2048)
                throw new InvalidDataException(StringTable.adwg(1990504055));
            if ((header & 32) != 0)
                throw new InvalidDataException(StringTable.adwg(1990504110));
        }
        var output = new byte[length];
        // Offset 2 skips the header, so the raw inflater starts at the deflate data.
        var inflater = new RawInflateStream(new MemoryStream(compressedData, 2, compressedData.Length - 2), CompressionMode.Decompress);
        try {
            // On entry length is the buffer size; on return it is the number of bytes
            // inflated into the buffer.
            length = inflater.ReadAtLeast(output, length, false);
        } finally {
            inflater.Dispose();
        }
        return output;
    }
}
