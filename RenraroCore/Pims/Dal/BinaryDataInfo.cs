using System;

namespace Pims.Dal
{
    public class BinaryDataInfo : IBinaryDataInfo
    {
        public BinaryDataInfo(Guid guid, string fileName, byte[] data)
        {
            Guid = guid;
            FileName = fileName;
            Data = data;
        }

        public Guid Guid { get; }

        public string FileName { get; }

        public long FileSize => Data.LongLength;

        public byte[] Data { get; }

        public int Checksum => Renraro.Utils.ByteArrayUtils.GetSqlServerBinaryChecksum(Data ?? Array.Empty<byte>());
    }
}
