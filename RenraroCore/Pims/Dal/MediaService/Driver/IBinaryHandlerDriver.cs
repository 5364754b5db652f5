using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Drawing;
using Renraro.Model.Binaries;

namespace Pims.Dal.MediaService.Driver
{
    /// <summary>Reads stored binaries, as they are or converted as an image.</summary>
    public interface IBinaryHandlerDriver
    {
        /// <summary>Names of the stored binary; null when there is none with this id.</summary>
        IBinaryCacheFileNameInfo GetBinaryCacheInfo(Guid binaryId, BinaryDataType binaryDataType, IBinaryRequestParameters requestParameters);

        Task<IBinaryStream> GetOriginalBinaryData(Guid binaryId, CancellationToken cancellationToken);

        Task<IBinaryStream> GetImageData(Guid binaryId, PImageFormat format, Color backgroundColor, Color canvasColor, Size imageSize, ImageFit fit,
            float dpi, bool usePoi, float? poiX, float? poiY, int quality, TiffCompression tiffCompression, ColorProfile colorProfile, CancellationToken cancellationToken);
    }
}
