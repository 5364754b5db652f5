using System;
using System.IO;
using System.Linq;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Scheduler
{
    /// <summary>
    /// Cleans up the image store's files: temporary files older than the configured lifetime
    /// (and the emptied user folders), and stored conversions of files that no longer exist.
    /// </summary>
    public static class CleanupJobBase
    {
        public static string Execute()
        {
            DataFactory factory = DataFactory.Instance;
            DateTime limit = DateTime.Now - factory.TempFileLifetime;

            int tempFiles = 0;
            DirectoryInfo temp = factory.TempImageFolder;
            if (temp.Exists)
            {
                foreach (FileInfo file in temp.GetFiles("*", SearchOption.AllDirectories))
                {
                    if (file.LastWriteTime < limit)
                    {
                        file.Delete();
                        tempFiles++;
                    }
                }
                foreach (DirectoryInfo folder in temp.GetDirectories("*", SearchOption.AllDirectories).OrderByDescending(d => d.FullName.Length))
                    if (!folder.EnumerateFileSystemInfos().Any())
                        folder.Delete();
            }

            int conversions = 0;
            DirectoryInfo converted = new DirectoryInfo(Path.Combine(factory.ImageFolder.FullName, "ConversionFormats"));
            if (converted.Exists)
            {
                foreach (FileInfo file in converted.GetFiles("*", SearchOption.AllDirectories))
                {
                    if (!factory.PathExist(file.Name))
                    {
                        file.Delete();
                        conversions++;
                    }
                }
            }

            return string.Format("Removed {0} temporary files and {1} conversions of deleted files", tempFiles, conversions);
        }
    }
}
