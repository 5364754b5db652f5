partial class PageRef
{
    internal byte[] GetContentBytes()
    {
        return GetContentBytes(null);
    }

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
