using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Renraro.Formatters
{
    /// <summary>Zips streams under file names, and unzips a zip into streams by file name.</summary>
    public static class StreamZipper
    {
        /// <summary>A zip (positioned at 0) holding each stream under its name; null streams are left out.</summary>
        public static Stream ZipStream(Dictionary<string, Stream> files)
        {
            var zipStream = new MemoryStream();
            using (var zip = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
            {
                foreach (KeyValuePair<string, Stream> file in files.Where(f => f.Value != null))
                {
                    using Stream entry = zip.CreateEntry(file.Key).Open();
                    if (file.Value.CanSeek)
                        file.Value.Seek(0, SeekOrigin.Begin);
                    file.Value.CopyTo(entry);
                }
            }
            zipStream.Seek(0, SeekOrigin.Begin);
            return zipStream;
        }

        /// <summary>The files of the zip by name (folders left out), and the zip's size in bytes.</summary>
        public static void UnzipStream(Stream zipStream, out Dictionary<string, MemoryStream> files, out long zipSize)
        {
            files = new Dictionary<string, MemoryStream>();
            zipSize = zipStream.Length - zipStream.Position;
            using var zip = new ZipArchive(zipStream, ZipArchiveMode.Read, true);
            foreach (ZipArchiveEntry entry in zip.Entries)
            {
                if (entry.FullName.EndsWith("/"))
                    continue;
                var content = new MemoryStream();
                using (Stream source = entry.Open())
                    source.CopyTo(content);
                content.Seek(0, SeekOrigin.Begin);
                files[entry.FullName] = content;
            }
        }
    }
}
