// Stand-in for the Norrovia host API: base of the providers that measure an image's pixel size.
using System.Drawing;
using System.IO;

namespace Norrovia.Imaging
{
    public abstract class ImageSizeProvider
    {
        public abstract Size GetSizeFromFile(string filePath);

        public abstract Size GetSizeFromStream(Stream stream, string extension);
    }
}
