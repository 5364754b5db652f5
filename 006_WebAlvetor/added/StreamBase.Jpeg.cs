using System.IO;

// The JPEG helpers ContentStreamSource.OpenStream calls on this base.
internal abstract partial class StreamBase
{
    internal static bool FindJpegStart(byte[] data, int start, ref int offset, ref int end)
    {
        if (data == null) {
            return false;
        }
        int index = start;
        while (index + 3 < data.Length && data[index] == 0xFF && data[index + 1] == 0xD9 && data[index + 2] == 0xFF && data[index + 3] == 0xD8) {
            index += 4;
        }
        if (index + 1 >= data.Length || data[index] != 0xFF || data[index + 1] != 0xD8) {
            return false;
        }
        offset = index;
        end = data.Length;
        return true;
    }

    internal sealed class DecodingStream : MemoryStream
    {
        public DecodingStream(byte[] tables, int tablesOffset, int tablesEnd, byte[] data, int dataOffset, int dataEnd)
            : base(Join(tables, tablesOffset, tablesEnd, data, dataOffset, dataEnd), false)
        {
        }

        private static byte[] Join(byte[] tables, int tablesOffset, int tablesEnd, byte[] data, int dataOffset, int dataEnd)
        {
            if (tablesEnd - tablesOffset >= 2 && tables[tablesEnd - 2] == 0xFF && tables[tablesEnd - 1] == 0xD9) {
                tablesEnd -= 2;
            }
            if (dataEnd - dataOffset >= 2 && data[dataOffset] == 0xFF && data[dataOffset + 1] == 0xD8) {
                dataOffset += 2;
            }
            byte[] joined = new byte[(tablesEnd - tablesOffset) + (dataEnd - dataOffset)];
            System.Array.Copy(tables, tablesOffset, joined, 0, tablesEnd - tablesOffset);
            System.Array.Copy(data, dataOffset, joined, tablesEnd - tablesOffset, dataEnd - dataOffset);
            return joined;
        }
    }
}
