using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>
    /// Finds the invalid images among the binaries of image features, in the database
    /// (Binaries.Data) and in the storage outside it (the file Binaries.StoragePath), and repairs
    /// those that can be: an image whose data is of another format than its file name says is
    /// stored again in the format the name says. What it found is kept per location for the
    /// counts and the detailed HTML report. Images are read and written with GDI+ (System.Drawing),
    /// so an image is valid when GDI+ loads it in the format its file name names.
    /// </summary>
    public class InvalidImageFixer
    {
        public enum ImageLocation
        {
            DB,
            Cloud
        }

        public enum ImageDataType
        {
            NotProcessed,
            Error,
            UnfixableEmpty,
            UnfixableButLoading,
            UnfixableNotLoading,
            Fixable,
            FailedToFix,
            Fixed
        }

        public delegate void OperationProgressHandler(ImageLocation imgLocation, string operationName, int processedCount, int total, float percent);

        public delegate void OperationCompletionHandler(ImageLocation imgLocation, string operationName, bool isSuccess, string message);

        /// <summary>An invalid image: its binary, what was found and why.</summary>
        public class ImageData
        {
            public Guid BinaryId { get; set; }
            public string FileName { get; set; }
            public string StoragePath { get; set; }
            public ImageDataType DataType { get; set; }
            public string Message { get; set; }
        }

        private const string FindOperationName = "Find invalid images";
        private const string FixOperationName = "Fix invalid images";

        private readonly string connectionString;
        private readonly Dictionary<ImageLocation, List<ImageData>> imageData = new Dictionary<ImageLocation, List<ImageData>>
        {
            [ImageLocation.DB] = new List<ImageData>(),
            [ImageLocation.Cloud] = new List<ImageData>()
        };

        public InvalidImageFixer(ISesInfo sesInfo)
        {
            connectionString = sesInfo.ConnectionString;
        }

        /// <summary>False when the search failed; the completion handler is told either way.</summary>
        public bool FindInvalidDbImages(OperationProgressHandler progressHandler, OperationCompletionHandler completionHandler)
        {
            return findInvalidImages(ImageLocation.DB, progressHandler, completionHandler);
        }

        public bool FindInvalidCloudImages(OperationProgressHandler progressHandler, OperationCompletionHandler completionHandler)
        {
            return findInvalidImages(ImageLocation.Cloud, progressHandler, completionHandler);
        }

        public List<ImageData> GetDbFixableImageData() => GetDbImageData(ImageDataType.Fixable);

        public List<ImageData> GetCloudFixableImageData() => GetCloudImageData(ImageDataType.Fixable);

        public List<ImageData> GetDbImageData(ImageDataType dataType) => imageData[ImageLocation.DB].Where(i => i.DataType == dataType).ToList();

        public List<ImageData> GetCloudImageData(ImageDataType dataType) => imageData[ImageLocation.Cloud].Where(i => i.DataType == dataType).ToList();

        public void FixDbBasedImages(OperationProgressHandler progressHandler, OperationCompletionHandler completionHandler)
        {
            fixImages(ImageLocation.DB, progressHandler, completionHandler);
        }

        public void FixCloudBasedImages(OperationProgressHandler progressHandler, OperationCompletionHandler completionHandler)
        {
            fixImages(ImageLocation.Cloud, progressHandler, completionHandler);
        }

        /// <summary>Every invalid image found, per location, with its state and the reason.</summary>
        public string GetDetailedHtmlReport()
        {
            var html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"><title>Invalid images</title></head><body>");
            html.AppendLine("<h1>Invalid images</h1>");
            foreach (KeyValuePair<ImageLocation, List<ImageData>> location in imageData)
            {
                html.AppendLine("<h2>" + location.Key + " (" + location.Value.Count + ")</h2>");
                html.AppendLine("<table border=\"1\"><tr><th>Binary</th><th>File name</th><th>State</th><th>Details</th></tr>");
                foreach (ImageData image in location.Value)
                {
                    html.AppendLine("<tr><td>" + image.BinaryId + "</td><td>" + WebUtility.HtmlEncode(image.FileName) + "</td><td>" + image.DataType +
                                    "</td><td>" + WebUtility.HtmlEncode(image.Message) + "</td></tr>");
                }
                html.AppendLine("</table>");
            }
            html.AppendLine("</body></html>");
            return html.ToString();
        }

        private bool findInvalidImages(ImageLocation location, OperationProgressHandler progressHandler, OperationCompletionHandler completionHandler)
        {
            List<ImageData> found = imageData[location];
            found.Clear();
            try
            {
                List<ImageData> images = readImageBinaries(location);
                found.AddRange(images);
                progressHandler?.Invoke(location, FindOperationName, 0, images.Count, 0);
                for (int i = 0; i < images.Count; i++)
                {
                    if (!classify(location, images[i]))
                    {
                        found.Remove(images[i]);
                    }
                    progressHandler?.Invoke(location, FindOperationName, i + 1, images.Count, (i + 1) * 100f / images.Count);
                }
                completionHandler?.Invoke(location, FindOperationName, true, string.Format("{0} of {1} images are invalid", found.Count, images.Count));
                return true;
            }
            catch (Exception ex)
            {
                completionHandler?.Invoke(location, FindOperationName, false, ex.Message);
                return false;
            }
        }

        /// <summary>Sets the image's state; false for a valid image.</summary>
        private bool classify(ImageLocation location, ImageData image)
        {
            byte[] data;
            try
            {
                data = readData(location, image);
            }
            catch (Exception ex)
            {
                image.DataType = ImageDataType.Error;
                image.Message = ex.Message;
                return true;
            }

            if (data == null || data.Length == 0)
            {
                image.DataType = ImageDataType.UnfixableEmpty;
                image.Message = "The image has no data.";
                return true;
            }

            ImageFormat format;
            try
            {
                using (var stream = new MemoryStream(data))
                using (Image loaded = Image.FromStream(stream))
                {
                    format = loaded.RawFormat;
                }
            }
            catch (Exception ex)
            {
                image.DataType = ImageDataType.UnfixableNotLoading;
                image.Message = ex.Message;
                return true;
            }

            ImageFormat nameFormat = formatOfFileName(image.FileName);
            if (nameFormat == null)
            {
                image.DataType = ImageDataType.UnfixableButLoading;
                image.Message = string.Format("The image is {0}, but its file name names no image format to store it in.", nameOf(format));
                return true;
            }
            if (format.Guid == nameFormat.Guid)
            {
                return false;
            }

            image.DataType = ImageDataType.Fixable;
            image.Message = string.Format("The image is {0}, but its file name says {1}.", nameOf(format), nameOf(nameFormat));
            return true;
        }

        private void fixImages(ImageLocation location, OperationProgressHandler progressHandler, OperationCompletionHandler completionHandler)
        {
            try
            {
                List<ImageData> fixable = imageData[location].Where(i => i.DataType == ImageDataType.Fixable).ToList();
                int failed = 0;
                progressHandler?.Invoke(location, FixOperationName, 0, fixable.Count, 0);
                for (int i = 0; i < fixable.Count; i++)
                {
                    ImageData image = fixable[i];
                    try
                    {
                        ImageFormat nameFormat = formatOfFileName(image.FileName);
                        byte[] data;
                        using (var stream = new MemoryStream(readData(location, image)))
                        using (Image loaded = Image.FromStream(stream))
                        using (var output = new MemoryStream())
                        {
                            loaded.Save(output, nameFormat);
                            data = output.ToArray();
                        }
                        writeData(location, image, data);
                        image.DataType = ImageDataType.Fixed;
                        image.Message = string.Format("Stored again as {0}.", nameOf(nameFormat));
                    }
                    catch (Exception ex)
                    {
                        failed++;
                        image.DataType = ImageDataType.FailedToFix;
                        image.Message = ex.Message;
                    }
                    progressHandler?.Invoke(location, FixOperationName, i + 1, fixable.Count, (i + 1) * 100f / fixable.Count);
                }
                completionHandler?.Invoke(location, FixOperationName, failed == 0, string.Format("{0} fixed, {1} failed", fixable.Count - failed, failed));
            }
            catch (Exception ex)
            {
                completionHandler?.Invoke(location, FixOperationName, false, ex.Message);
            }
        }

        /// <summary>The format of the encoder for the file name's extension (null when there is none).</summary>
        private static ImageFormat formatOfFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName ?? "");
            if (extension.Length == 0)
            {
                return null;
            }
            ImageCodecInfo encoder = ImageCodecInfo.GetImageEncoders()
                .FirstOrDefault(e => (e.FilenameExtension ?? "").Split(';').Any(pattern => string.Equals(pattern.TrimStart('*'), extension, StringComparison.OrdinalIgnoreCase)));
            return encoder == null ? null : new ImageFormat(encoder.FormatID);
        }

        private static string nameOf(ImageFormat format)
        {
            return ImageCodecInfo.GetImageDecoders().FirstOrDefault(d => d.FormatID == format.Guid)?.FormatDescription ?? format.ToString();
        }

        /// <summary>The binaries of image feature values kept in the location.</summary>
        private List<ImageData> readImageBinaries(ImageLocation location)
        {
            var images = new List<ImageData>();
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand("SELECT b.Id, b.FileName, b.StoragePath FROM Binaries b WHERE b.Storage = @storage " +
                "AND EXISTS (SELECT 1 FROM ItemValues v JOIN Features f ON f.Id = v.FeatureId WHERE v.BinaryId = b.Id AND f.DataType = @image) ORDER BY b.Id", connection);
            command.Parameters.AddWithValue("storage", (int)storageOf(location));
            command.Parameters.AddWithValue("image", (int)DataType.Image);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                images.Add(new ImageData
                {
                    BinaryId = reader.GetGuid(0),
                    FileName = reader.IsDBNull(1) ? null : reader.GetString(1),
                    StoragePath = reader.IsDBNull(2) ? null : reader.GetString(2),
                    DataType = ImageDataType.NotProcessed
                });
            }
            return images;
        }

        private static BinaryStorage storageOf(ImageLocation location) => location == ImageLocation.DB ? BinaryStorage.Database : BinaryStorage.FileSystem;

        private byte[] readData(ImageLocation location, ImageData image)
        {
            if (location == ImageLocation.Cloud)
            {
                return File.Exists(image.StoragePath) ? File.ReadAllBytes(image.StoragePath) : null;
            }
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand("SELECT Data FROM Binaries WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", image.BinaryId);
            return command.ExecuteScalar() as byte[];
        }

        private void writeData(ImageLocation location, ImageData image, byte[] data)
        {
            if (location == ImageLocation.Cloud)
            {
                File.WriteAllBytes(image.StoragePath, data);
            }
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(location == ImageLocation.Cloud
                ? "UPDATE Binaries SET FileSize = @size WHERE Id = @id"
                : "UPDATE Binaries SET Data = @data, FileSize = @size WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", image.BinaryId);
            command.Parameters.AddWithValue("size", data.LongLength);
            if (location == ImageLocation.DB)
            {
                command.Parameters.AddWithValue("data", data);
            }
            command.ExecuteNonQuery();
        }
    }
}
