using System;

namespace Pims.Dal
{
    /// <summary>A stored binary: its id, file name, size and bytes.</summary>
    public interface IBinaryDataInfo
    {
        Guid Guid { get; }

        string FileName { get; }

        long FileSize { get; }

        byte[] Data { get; }

        /// <summary>The checksum of the bytes (Renraro.Utils.ByteArrayUtils.GetSqlServerBinaryChecksum).</summary>
        int Checksum { get; }
    }
}
