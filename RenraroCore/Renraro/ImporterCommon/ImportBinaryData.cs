using Renraro.Model.Binaries;

namespace Renraro.ImporterCommon
{
    /// <summary>A file an import cell names, as read: name, extension, where it was, checksum and bytes.</summary>
    public class ImportBinaryData
    {
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public string FilePath { get; set; }
        public int Checksum { get; set; }
        public IBinaryStream BinaryStream { get; set; }
    }
}
