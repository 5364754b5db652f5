using System;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>
    /// What an image is made for: the handler uses it to pick the file and its limits for an image
    /// URL; the converter picks the image mask for the scope, and always draws the watermark for
    /// Watermark.
    /// </summary>
    [Flags]
    public enum ImageScopes
    {
        None = 0,
        Original = 1,
        ImageType = 2,
        NoDimensionLimit = 4,
        Thumbnail = 8,
        Download = 16,
        Global = 32,
        Watermark = 64
    }
}
