// Restored for the build: the page's content as bytes, after the newer copy's Page (012 Page.cs GetContentBytes /
// GetContentBytes(streams) / GetContentLengths(streams)): all content streams joined with one space between neighbours
// (so tokens at stream edges never fuse), measured first through StreamObject.Read with a null buffer (012's CopyData).
// Callers' names: GetContentBytes() (ImageGlueHelpers, StreamInspector), GetContentData() (ResourceCounter,
// FormXObject from a page) and qqf() (PageRenderer, PageRenderer2, ImageInfoScanner, ImageGlue: all read the page's
// operators into an ArrayAtom or a byte[]) are the one () -> byte[] member; GetObjectLengths(streams) = GetContentLengths
// (ContentsProcessor records the streams and then their lengths).
partial class PageRef
{
    internal byte[] GetContentBytes()
    {
        return GetContentBytes(null);
    }

    internal byte[] GetContentData() { return GetContentBytes(); }

    internal byte[] qqf() { return GetContentBytes(); }

    internal byte[] GetContentBytes(StreamObject[] streams)
    {
        if (streams == null)
        {
            streams = GetContentStreams();
        }
        if (streams.Length == 0)
        {
            return new byte[0];
        }
        int total = 0;
        for (int j = 0; j < streams.Length; j++)
        {
            total += streams[j].Read(null, 0, int.MaxValue);
        }
        byte[] all = new byte[total + streams.Length - 1];
        int length = 0;
        for (int j = 0; j < streams.Length; j++)
        {
            if (j > 0)
            {
                all[length++] = (byte)' ';
            }
            length += streams[j].Read(all, length, int.MaxValue);
        }
        return all;
    }

    internal int[] GetContentLengths(StreamObject[] streams)
    {
        if (streams == null)
        {
            streams = GetContentStreams();
        }
        int[] lengths = new int[streams.Length];
        for (int j = 0; j < lengths.Length; j++)
        {
            lengths[j] = streams[j].Read(null, 0, int.MaxValue);
        }
        return lengths;
    }

    internal int[] GetObjectLengths(StreamObject[] streams) { return GetContentLengths(streams); }
}
