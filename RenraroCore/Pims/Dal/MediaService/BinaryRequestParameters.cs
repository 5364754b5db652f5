using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using Renraro.Drawing;
using Renraro.Model.Binaries;

namespace Pims.Dal.MediaService
{
    /// <summary>
    /// A binary request as given (the *Request strings), and its parsed values after
    /// UpdateAndValidateRequestParameters.
    /// </summary>
    public class BinaryRequestParameters : IBinaryRequestParameters
    {
        public BinaryRequestParameters(RequestType requestType)
        {
            BinaryRequestType = requestType;
        }

        /// <summary>A copy of the parsed values of another request.</summary>
        public BinaryRequestParameters(IBinaryRequestParameters other)
        {
            BinaryRequestType = other.BinaryRequestType;
            IdRequest = other.IdRequest;
            Format = other.Format;
            MimeType = other.MimeType;
            ImageSize = other.ImageSize;
            Dpi = other.Dpi;
            Fit = other.Fit;
            UsePoi = other.UsePoi;
            PoiX = other.PoiX;
            PoiY = other.PoiY;
            Quality = other.Quality;
            ColorProfile = other.ColorProfile;
            TiffCompression = other.TiffCompression;
            UseBinaryIdAsFileName = other.UseBinaryIdAsFileName;
            CanvasColor = other.CanvasColor;
            BackgroundColor = other.BackgroundColor;
        }

        public RequestType BinaryRequestType { get; }
        public BinaryDataType BinaryDataType => BinaryRequestType == RequestType.I ? BinaryDataType.Image : BinaryDataType.File;

        /// <summary>True when no conversion is asked for: no format, size, resolution or colour change.</summary>
        public bool IsRequestForOriginalImage => string.IsNullOrEmpty(FormatRequest) && ImageSize == null && Dpi == null
            && Quality == null && ColorProfile == null && TiffCompression == null && CanvasColor == null && BackgroundColor == null;

        public string IdRequest { get; set; }
        public string FormatRequest { get; set; }
        public string DpiRequest { get; set; }
        public string FitRequest { get; set; }
        public string UsePoiRequest { get; set; }
        public string PoiXRequest { get; set; }
        public string PoiYRequest { get; set; }
        public string QualityRequest { get; set; }
        public string ColorProfileRequest { get; set; }
        public string TiffCompressionRequest { get; set; }
        public string UseBinaryIdAsFileNameRequest { get; set; }
        public string CanvasColorRequest { get; set; }
        public string BackgroundColorRequest { get; set; }

        public string Format { get; set; }
        public string MimeType { get; set; }
        public Size? ImageSize { get; set; }
        public float? Dpi { get; private set; }
        public ImageFit? Fit { get; private set; }
        public bool? UsePoi { get; private set; }
        public float? PoiX { get; private set; }
        public float? PoiY { get; private set; }
        public int? Quality { get; private set; }
        public ColorProfile? ColorProfile { get; private set; }
        public TiffCompression? TiffCompression { get; private set; }
        public bool? UseBinaryIdAsFileName { get; private set; }
        public Color? CanvasColor { get; private set; }
        public Color? BackgroundColor { get; private set; }

        /// <summary>Parses the *Request strings; throws ArgumentException for an invalid one.</summary>
        public void UpdateAndValidateRequestParameters()
        {
            if (!Guid.TryParse(IdRequest, out _))
                throw new ArgumentException($"Invalid binary id '{IdRequest}'.");
            if (!string.IsNullOrEmpty(FormatRequest))
            {
                if (PImageIO.GetImageFormat(FormatRequest) == PImageFormat.Original)
                    throw new ArgumentException($"Invalid image format '{FormatRequest}'.");
                Format = FormatRequest.Trim().TrimStart('.').ToLowerInvariant();
            }
            Dpi = parse(DpiRequest, s => float.Parse(s, CultureInfo.InvariantCulture), "DPI");
            Fit = parse(FitRequest, s => (ImageFit)Enum.Parse(typeof(ImageFit), s, true), "fit");
            UsePoi = parse(UsePoiRequest, bool.Parse, "point of interest");
            PoiX = parse(PoiXRequest, s => float.Parse(s, CultureInfo.InvariantCulture), "point of interest X");
            PoiY = parse(PoiYRequest, s => float.Parse(s, CultureInfo.InvariantCulture), "point of interest Y");
            Quality = parse(QualityRequest, s => int.Parse(s, CultureInfo.InvariantCulture), "quality");
            if (Quality is < 1 or > 100)
                throw new ArgumentException($"Invalid quality '{QualityRequest}' (1-100).");
            ColorProfile = parse(ColorProfileRequest, s => (ColorProfile)Enum.Parse(typeof(ColorProfile), s, true), "colour profile");
            TiffCompression = parse(TiffCompressionRequest, s => (TiffCompression)Enum.Parse(typeof(TiffCompression), s, true), "TIFF compression");
            UseBinaryIdAsFileName = parse(UseBinaryIdAsFileNameRequest, bool.Parse, "use binary id as file name");
            CanvasColor = parse(CanvasColorRequest, ColorTranslator.FromHtml, "canvas colour");
            BackgroundColor = parse(BackgroundColorRequest, ColorTranslator.FromHtml, "background colour");
        }

        /// <summary>
        /// With no format asked for, the stored binary's own format (the extension of its cache id,
        /// "binaryid.ext") is delivered.
        /// </summary>
        public static void UpdateFormatAndMimeType(IBinaryRequestParameters parameters, string cacheId)
        {
            if (string.IsNullOrEmpty(parameters.Format))
                parameters.Format = Path.GetExtension(cacheId ?? "").TrimStart('.').ToLowerInvariant();
            parameters.MimeType = PImageIO.GetImageFormat(parameters.Format) switch
            {
                PImageFormat.Jpeg => "image/jpeg",
                PImageFormat.Png => "image/png",
                PImageFormat.Gif => "image/gif",
                PImageFormat.Tiff => "image/tiff",
                PImageFormat.Bmp => "image/bmp",
                PImageFormat.Webp => "image/webp",
                _ => "application/octet-stream"
            };
        }

        private static T? parse<T>(string text, Func<string, T> parser, string what) where T : struct
        {
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                return parser(text);
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException)
            {
                throw new ArgumentException($"Invalid {what} '{text}'.", ex);
            }
        }
    }
}
