/*
 * Holds an image's binary type, four preview and icon byte arrays with decreasing size limits, and
 * the image's pixel dimensions and DPI.
 */
namespace Renraro.Model.Binaries
{
    public class ImagePreviewData
    {
        public ImagePreviewData()
        {
        }
        public BinaryDataType BinaryDatatype { get; set; }

        // maximum 800 x 800
        public byte[] BytesPreviewLarge { get; set; }

        // maximum 400 x 400
        public byte[] BytesPreviewSmall { get; set; }

        // maximum 128 x 128
        public byte[] BytesIconLarge { get; set; }

        // maximum 32 x 32
        public byte[] BytesIconSmall { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        public float HeightDpi { get; set; }

        public float WidthDpi { get; set; }
    }
}
