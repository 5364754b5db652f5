using System.IO;

namespace Renraro.Model.Binaries
{
    /// <summary>A binary's data in memory.</summary>
    public class BinaryStream : IBinaryStream
    {
        public BinaryStream(byte[] data)
        {
            Data = new MemoryStream(data, false);
        }

        /// <summary>Over a stream the caller hands over (disposed with this).</summary>
        public BinaryStream(Stream data)
        {
            Data = data;
        }

        public Stream Data { get; }

        public bool ResetPosition()
        {
            Data.Position = 0;
            return true;
        }

        public void CopyTo(Stream destination)
        {
            Data.CopyTo(destination);
        }

        public void Dispose()
        {
            Data.Dispose();
        }
    }
}
