using System;

// Restored for the build: EmbeddedFile.HasData(), declared in no copy. Its caller (ReadOptions, a portfolio's entry)
// fails with an error unless the file has data, then reads it with GetBytes(); the older copy (030, ABCpdf10
// XReadOptions) makes the same check on its embedded file before reading its data. Written from StreamObject.Read:
// the stream's data object (GetData) exists and is not empty (Read throws when there is no data object and measures
// the length from it).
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
