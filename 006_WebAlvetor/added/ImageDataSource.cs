using System.IO;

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
        if (isJpeg && !StreamBase.FindJpegStart(data, 0, ref offset, ref end)) {
            return null;
        }
        dataOffset = offset;
        return new MemoryStream(data, offset, end - offset, false, true);
    }
}
