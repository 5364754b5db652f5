using System.IO;

namespace Renraro.ImporterCommon
{
    /// <summary>The binary stream over a stream the import read (Pims.Dal.MediaService.BinaryStream).</summary>
    public class BinaryStream : Pims.Dal.MediaService.BinaryStream
    {
        public BinaryStream(Stream data) : base(data)
        {
        }
    }
}
