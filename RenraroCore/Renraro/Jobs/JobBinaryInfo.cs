using System;

namespace Renraro.Jobs
{
    /// <summary>
    /// A file a job produced, to be stored as a binary under BinaryId.
    /// </summary>
    public class JobBinaryInfo
    {
        public JobBinaryInfo(string fileName, Guid binaryId, byte[] bytes)
        {
            FileName = fileName;
            BinaryId = binaryId;
            Bytes = bytes;
        }

        public string FileName { get; }

        public Guid BinaryId { get; }

        public byte[] Bytes { get; }
    }
}
