using System;
using System.IO;
using System.IO.Compression;
using System.Text;

internal sealed partial class IccProfile
{
    internal bool onj()
    {
        bool result = Handle.HasProp(LookupKeys3.LookupKey100, 0);
        GC.KeepAlive(this);
        return result;
    }

    private void bind()
    {
        onj();
    }

    internal string GetValue()
    {
        byte[] data = GetBytes();
        CompressionMethod[] filters = CompressionSequence;
        if (filters.Length == 1 && filters[0] == CompressionMethod.Flate)
        {
            using (MemoryStream input = new MemoryStream(data))
            using (ZLibStream inflater = new ZLibStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                inflater.CopyTo(output);
                data = output.ToArray();
            }
        }
        else if (filters.Length != 0)
        {
            return null;
        }
        if (data.Length < 128)
            return null;
        return Encoding.ASCII.GetString(data, 16, 4).TrimEnd(' ');
    }
}
