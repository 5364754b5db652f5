using System;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>
    /// What an image URL is for; the handler uses it to pick the file and its limits.
    /// </summary>
    [Flags]
    public enum ImageScopes
    {
        None = 0,
        Original = 1,
        ImageType = 2,
        NoDimensionLimit = 4,
        Thumbnail = 8,
        Download = 16
    }
}
