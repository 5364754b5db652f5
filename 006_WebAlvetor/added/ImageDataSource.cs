using System.IO;

// Restored for the build: declared nowhere; the base of the JPEG bitmap records that carry their image bytes in Data
// (SWF DefineBitsJPEG2/3/4): RecordParser's readers fill Index and Data (KindProvider2 for DefineBitsJPEG2, and the
// OperatorBase records FixedKindSource / ObjectKind for DefineBitsJPEG3 / 4, which may add alpha), ShapeRenderer opens
// them as `dataSource.OpenStream(out isJpeg)` and takes the alpha plane only when isJpeg. Per the SWF file format the
// image data of DefineBitsJPEG2 is JPEG, and from SWF 8 on that of DefineBitsJPEG2/3/4 may also be PNG or GIF89a (told
// by the signature); JPEG data may start with the erroneous header FF D9 FF D8 that SWF files before version 8 carried
// before the SOI marker (StreamBase.jno skips it, as for DefineBits). Position() = where the image bytes start in Data
// (ShapeRenderer passes the original bytes on from there through ByteOffset()).
internal abstract partial class ImageDataSource : StreamBase
{
    public byte[] Data;

    private int dataOffset;

    public override int Position()
    {
        return dataOffset;
    }

    /// <summary>
    /// True when the data does not start with the PNG or GIF89a signature, so it is JPEG.
    /// </summary>
    public bool HasInvalidSignature()
    {
        byte[] data = Data;
        if (data == null) {
            return true;
        }
        bool png = data.Length >= 8 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47
            && data[4] == 0x0D && data[5] == 0x0A && data[6] == 0x1A && data[7] == 0x0A;
        bool gif = data.Length >= 6 && data[0] == 0x47 && data[1] == 0x49 && data[2] == 0x46 && data[3] == 0x38
            && data[4] == 0x39 && data[5] == 0x61;
        return !png && !gif;
    }

    /// <summary>
    /// A stream over the image bytes, or null when there are none or the JPEG data has no SOI marker.
    /// </summary>
    public Stream OpenStream(out bool isJpeg)
    {
        isJpeg = HasInvalidSignature();
        byte[] data = Data;
        if (data == null || data.Length == 0) {
            return null;
        }
        int offset = 0;
        int end = data.Length;
        if (isJpeg && !StreamBase.jno(data, 0, ref offset, ref end)) {
            return null;
        }
        dataOffset = offset;
        return new MemoryStream(data, offset, end - offset, false, true);
    }
}
