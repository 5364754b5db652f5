using System.Collections.Generic;
using System.IO;

namespace Renraro.ImporterCommon
{
    /// <summary>Unzipping as the importers do it: Renraro.Formatters.StreamZipper's, with the zip's size.</summary>
    public static class StreamZipper
    {
        public static void UnzipStream(Stream zipStream, out Dictionary<string, MemoryStream> files, out long zipSize)
        {
            zipSize = zipStream.Length - zipStream.Position;
            Renraro.Formatters.StreamZipper.UnzipStream(zipStream, out files, out List<string> _);
        }
    }
}
