using System;

internal sealed partial class EmbeddedFile
{
    public bool HasData()
    {
        using (NativeBuffer data = GetData(false))
        {
            return data != null && data.Address != IntPtr.Zero && data.Length > 0;
        }
    }
}
