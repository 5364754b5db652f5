// Stand-in for the Norrovia host API: base of the providers that read an image's size, colour depth, colour type and resolution.
using System.Drawing;
using System.IO;

namespace Norrovia.Imaging
{
    public abstract class ImageAttributesProvider
    {
        public abstract ImageAttributes GetAttributesFromFile(string filePath);

        public abstract ImageAttributes GetAttributesFromStream(Stream stream, string extension);

        /// <summary>
        /// What an attributes provider reads. Nested here, so editor code beside the providers still
        /// means System.Drawing.Imaging.ImageAttributes by that name.
        /// </summary>
        public class ImageAttributes
        {
            public Size Size { get; set; }

            public int ColorDepth { get; set; }

            public string ColorType { get; set; }

            public double HorizontalResolution { get; set; }

            public double VerticalResolution { get; set; }
        }
    }
}
