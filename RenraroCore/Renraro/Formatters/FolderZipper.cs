using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Renraro.Formatters
{
    /// <summary>
    /// Zips a folder into bytes, and unzips the file a zip holds.
    /// </summary>
    public static class FolderZipper
    {
        /// <summary>The files under the folder, with paths relative to it.</summary>
        public static byte[] ZipFolder(DirectoryInfo folder, SearchOption searchOption)
        {
            return ZipFolder(folder.FullName, searchOption);
        }

        public static byte[] ZipFolder(string folder, SearchOption searchOption)
        {
            using var memoryStream = new MemoryStream();
            using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
            {
                foreach (var file in Directory.GetFiles(folder, "*", searchOption))
                {
                    archive.CreateEntryFromFile(file, file.Substring(folder.TrimEnd('/', '\\').Length + 1).Replace('\\', '/'));
                }
            }
            return memoryStream.ToArray();
        }

        /// <summary>
        /// The bytes of the (first) file in the zip, and its name. Throws when the zip holds no file.
        /// </summary>
        public static byte[] UnzipData(byte[] zippedBytes, out string fileName)
        {
            using var archive = new ZipArchive(new MemoryStream(zippedBytes), ZipArchiveMode.Read);
            var entry = archive.Entries.FirstOrDefault(e => !string.IsNullOrEmpty(e.Name));
            if (entry == null)
            {
                throw new InvalidDataException("The zip file holds no file.");
            }

            fileName = entry.FullName;
            using var entryStream = entry.Open();
            using var result = new MemoryStream();
            entryStream.CopyTo(result);
            return result.ToArray();
        }
    }
}
