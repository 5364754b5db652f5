using System.Drawing;
using Renraro.Drawing;
using Renraro.Model.Binaries;

namespace Renraro.Assets
{
    /// <summary>How the assets of an asset download are delivered (null = as stored).</summary>
    public class AssetDownloadParameters
    {
        public BinaryDataType AssetType { get; set; } = BinaryDataType.Image;
        public Size? ImageSize { get; set; }
        public string Format { get; set; }
        public float? Dpi { get; set; }
        public ImageFit? ImageFit { get; set; }
        public bool? UsePoi { get; set; }
        public int? Quality { get; set; }
        public ColorProfile? ColorProfile { get; set; }
        public TiffCompression? TiffCompression { get; set; }
        public bool? UseBinaryIdAsFilename { get; set; }
        public Color? CanvasColor { get; set; }
        public Color? BackgroundColor { get; set; }
    }
}
