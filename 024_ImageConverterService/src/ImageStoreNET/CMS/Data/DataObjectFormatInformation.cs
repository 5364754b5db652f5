// ImageStoreNET type that only the converter service uses (the shared core is ImageStoreNET.Core): what the converter found out about an image file.
namespace ImageStoreNET.CMS.Data
{
    /// <summary>What the converter found out about an image file.</summary>
    public class DataObjectFormatInformation
    {
        public long FileSize { get; set; }

        public string Extension { get; set; }

        public string Filename { get; set; }

        public string Format { get; set; }

        public bool Drawable { get; set; }

        public string ColorSpace { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public string Depth { get; set; }

        public int Resolution { get; set; }

        public bool ContainsColorProfile { get; set; }

        public override string ToString()
        {
            return string.Format("{0} ({1}, {2}): {3}x{4}, depth {5}, {6}, {7} dpi, {8} bytes{9}", Filename, Extension, Format, Width, Height, Depth, ColorSpace, Resolution, FileSize, ContainsColorProfile ? ", color profile" : "");
        }
    }
}
