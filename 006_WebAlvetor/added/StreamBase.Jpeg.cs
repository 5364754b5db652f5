using System.IO;

// Restored for the build: the JPEG helpers ContentStreamSource.OpenStream calls on this base:
// - jno(data, start, ref offset, ref end): the JPEG byte range of a record's data from start: SWF files before version
//   8 could carry an erroneous header FF D9 FF D8 before the JPEG SOI marker (SWF file format, DefineBits); it is
//   skipped, the range starts at the SOI (FF D8) and ends at the end of the data (exclusive: the caller opens
//   `end - offset` bytes); false when no SOI follows. The caller marks a failed range with -1.
// - DecodingStream(tables, tablesOffset, tablesEnd, data, dataOffset, dataEnd): a DefineBits image is abbreviated JPEG
//   data that uses the encoding tables of the file's JPEGTables record; the two are joined into one datastream
//   (ISO/IEC 10918-1 B.5: a table-specification datastream SOI, tables, EOI and an abbreviated image datastream SOI,
//   frame, EOI give SOI, tables, frame, EOI): the tables without their EOI, then the image without its SOI.
internal abstract partial class StreamBase
{
    internal static bool jno(byte[] data, int start, ref int offset, ref int end)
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
