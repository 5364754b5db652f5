using Renraro.Model.Binaries;
using System;

namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// Disposable. It holds an IBinaryStream that has to be released with it.
    /// </summary>
    public interface IBinaryData : IDisposable
    {
        BinaryOrigin Origin { get; }
        /// <summary>
        /// Nullable, even though its comment speaks of an empty Guid as the default.
        /// </summary>
        Guid? BinaryId { get; }         // BinaryImage: Same as ImageId, BinaryFile: Same as FileId, Otherwise defaulted to empty Guid
        Guid? OriginalBinaryId { get; } // Non-null only if Origin is either Import or Binaries; initial source binary
        BinaryVariantState? OriginalBinaryVariantState { get; } // Non-null only if OriginalValue(im|b)Id is non-null
        string FileName { get; }
        string FileExtension { get; }
        string FileNameWithExtension { get; }
        DataType DataType { get; }
        /// <summary>
        /// An int, so sizes above int.MaxValue, about 2 GB, do not fit.
        /// </summary>
        int Size { get; }
        /// <summary>
        /// Null when no checksum is known.
        /// </summary>
        int? CheckSum { get; }
        IBinaryStream BinaryStream { get; }
        ImagePreviewData PreviewData { get; }
        int? SessionId { get; }
        DateTime Modified { get; }              // DataProvider.Today
        string ToDisplay();
    }
}
