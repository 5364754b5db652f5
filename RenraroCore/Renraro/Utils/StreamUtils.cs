using System.IO;

namespace Renraro.Utils
{
    public static class StreamUtils
    {
        /// <summary>The bytes of the stream from its position to its end.</summary>
        public static byte[] GetBinaryData(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
