using System;
using Renraro.Model;
using Renraro.Model.Binaries;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    /// <summary>A binary an import deals with: where it comes from, its file, size, checksum and (when loaded) bytes.</summary>
    public class BinaryData : IBinaryData
    {
        /// <summary>A binary with its bytes and previews, e.g. once previews are made.</summary>
        public BinaryData(BinaryOrigin origin, Guid binaryId, string fileName, string fileExtension, DataType dataType, int size, int checkSum, int sessionId, DateTime modified, IBinaryStream binaryStream, ImagePreviewData previewData)
            : this(origin, binaryId, fileName, fileExtension, dataType, size, checkSum, modified)
        {
            SessionId = sessionId;
            BinaryStream = binaryStream;
            PreviewData = previewData;
        }

        /// <summary>A binary loaded for import.</summary>
        public BinaryData(BinaryOrigin origin, Guid binaryId, DataType dataType, int sessionId, ImportBinaryData importBinaryData)
            : this(origin, binaryId, importBinaryData.FileName, importBinaryData.FileExtension, dataType, importBinaryData.BinaryStream?.Data?.Length ?? 0, importBinaryData.Checksum, DateTime.UtcNow)
        {
            SessionId = sessionId;
            BinaryStream = importBinaryData.BinaryStream;
        }

        /// <summary>A stored binary, known by id, file, size and (when known) checksum.</summary>
        public BinaryData(BinaryOrigin origin, Guid binaryId, string fileName, string fileExtension, DataType dataType, long size, long? checkSum, DateTime? modified)
        {
            Origin = origin;
            BinaryId = binaryId;
            FileName = fileName;
            FileExtension = fileExtension;
            DataType = dataType;
            Size = (int)size;
            CheckSum = checkSum.HasValue ? unchecked((int)checkSum.Value) : null;
            Modified = modified ?? DateTime.UtcNow;
        }

        public BinaryOrigin Origin { get; }
        public Guid? BinaryId { get; }
        public Guid? OriginalBinaryId { get; set; }
        public BinaryVariantState? OriginalBinaryVariantState { get; set; }
        public string FileName { get; }
        public string FileExtension { get; }
        public string FileNameWithExtension => string.IsNullOrEmpty(FileExtension) ? FileName : FileName + "." + FileExtension;
        public DataType DataType { get; }
        public int Size { get; }
        public int? CheckSum { get; }
        public IBinaryStream BinaryStream { get; }
        public ImagePreviewData PreviewData { get; }
        public int? SessionId { get; }
        public DateTime Modified { get; }

        public string ToDisplay() => $"'{FileNameWithExtension}' ({Size} bytes, {Origin})";

        public override string ToString() => ToDisplay();

        public void Dispose() => BinaryStream?.Dispose();
    }
}
