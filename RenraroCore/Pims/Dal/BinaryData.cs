using System;

namespace Pims.Dal
{
    /// <summary>A stored binary read for use: id, file name without extension, extension and bytes.</summary>
    public class BinaryData
    {
        public BinaryData(Guid id, string fileName, string fileExtension, byte[] data)
        {
            ID = id;
            FileName = fileName;
            FileExtension = fileExtension;
            Data = data;
        }

        public Guid ID { get; }
        public string FileName { get; }
        public string FileExtension { get; }
        public byte[] Data { get; }
    }
}
