using System.IO;

namespace Renraro.Utils
{
    public static class JobBinaryReadUtil
    {
        /// <summary>All bytes of the stream (from its start when resetPosition is set).</summary>
        public static byte[] ToByteArray(Stream stream, bool resetPosition)
        {
            if (resetPosition && stream.CanSeek)
                stream.Position = 0;
            return StreamUtils.GetBinaryData(stream);
        }
    }
}
