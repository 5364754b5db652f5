using System;
using System.IO;
using ImageStoreNET.CMS;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// The conversion service's settings and temp files: the host sets them on Instance (or hands
    /// its own DataFactory to the converter).
    /// </summary>
    public class DataFactory
    {
        static readonly DataFactory _instance = new DataFactory();

        public static DataFactory Instance
        {
            get { return _instance; }
        }

        public bool PreserveIPTC { get; set; }

        public int DefaultImageCompressionQuality { get; set; } = 85;

        public bool EnableICCProfiles { get; set; }

        public DirectoryInfo ICCProfileFolder { get; set; }

        public ImageEffectSettings ImageEffectSettings { get; set; } = new ImageEffectSettings();

        public ImageMaskSettingsCollection ImageMaskSettings { get; set; } = new ImageMaskSettingsCollection();

        /// <summary>Image file drawn in the middle of images made for the Watermark scope.</summary>
        public string WatermarkImage { get; set; }

        public IIVEventFactory IIVEventFactory { get; set; }

        /// <summary>Root of the temp folders (default: the system temp folder's ImageStoreNET).</summary>
        public DirectoryInfo TempFolder { get; set; } = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "ImageStoreNET"));

        /// <summary>A new file name in the temp folder folderName, ending like fileName; the file is not created.</summary>
        public FileInfo GetTempFile(string folderName, string fileName)
        {
            DirectoryInfo folder = TempFolder.CreateSubdirectory(folderName);
            string name = Path.GetFileNameWithoutExtension(fileName) + "_" + Guid.NewGuid().ToString("N") + Path.GetExtension(fileName);
            return new FileInfo(Path.Combine(folder.FullName, name));
        }

        /// <summary>Copies file into the temp folder folderName under a new name and returns the copy.</summary>
        public FileInfo CopyToTemp(FileInfo file, string folderName, ImageScopes scope)
        {
            FileInfo target = GetTempFile(folderName, file.Name);
            return file.CopyTo(target.FullName);
        }
    }
}
