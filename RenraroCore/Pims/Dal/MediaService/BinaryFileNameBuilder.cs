using System;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Pims.Dal.MediaService
{
    /// <summary>File names of delivered binaries.</summary>
    public static class BinaryFileNameBuilder
    {
        /// <summary>
        /// The asset's name (or its id when it has none) with the delivered format's extension;
        /// converted images carry their size and resolution in the name ("name_200x100_72dpi.jpg").
        /// </summary>
        public static string GetFileNameInclExtension(RequestType requestType, Guid assetId, string assetName, string format, Size? imageSize, float? dpi)
        {
            string name = string.IsNullOrWhiteSpace(assetName) ? assetId.ToString() : Path.GetFileNameWithoutExtension(assetName);
            foreach (char invalid in Path.GetInvalidFileNameChars())
                name = name.Replace(invalid, '_');
            if (requestType == RequestType.I)
            {
                if (imageSize.HasValue && !imageSize.Value.IsEmpty)
                    name += $"_{imageSize.Value.Width}x{imageSize.Value.Height}";
                if (dpi.HasValue)
                    name += "_" + dpi.Value.ToString(CultureInfo.InvariantCulture) + "dpi";
            }
            string extension = string.IsNullOrEmpty(format) ? Path.GetExtension(assetName ?? "").TrimStart('.') : format;
            return string.IsNullOrEmpty(extension) ? name : name + "." + extension;
        }

        /// <summary>The name itself when no such file is in the folder, else "name (2).ext", "name (3).ext", ...</summary>
        public static string GetNextUniqueFileName(DirectoryInfo folder, string fileName)
        {
            string candidate = fileName;
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            for (int i = 2; File.Exists(Path.Combine(folder.FullName, candidate)); i++)
                candidate = $"{name} ({i}){extension}";
            return candidate;
        }
    }
}
