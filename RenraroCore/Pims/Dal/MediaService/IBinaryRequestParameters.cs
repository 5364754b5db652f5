using System.Drawing;
using Renraro.Drawing;
using Renraro.Model.Binaries;

namespace Pims.Dal.MediaService
{
    /// <summary>A binary request: which binary, and how an image is to be delivered.</summary>
    public interface IBinaryRequestParameters
    {
        RequestType BinaryRequestType { get; }
        BinaryDataType BinaryDataType { get; }
        string IdRequest { get; }
        bool IsRequestForOriginalImage { get; }
        string Format { get; set; }
        string MimeType { get; set; }
        Size? ImageSize { get; }
        float? Dpi { get; }
        ImageFit? Fit { get; }
        bool? UsePoi { get; }
        float? PoiX { get; }
        float? PoiY { get; }
        int? Quality { get; }
        ColorProfile? ColorProfile { get; }
        TiffCompression? TiffCompression { get; }
        bool? UseBinaryIdAsFileName { get; }
        Color? CanvasColor { get; }
        Color? BackgroundColor { get; }
    }
}
