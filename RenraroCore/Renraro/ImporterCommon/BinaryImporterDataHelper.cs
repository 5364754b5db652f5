using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Lib.Http;
using Renraro.Model;
using Renraro.Utils;

namespace Renraro.ImporterCommon
{
    /// <summary>Reads the file a binary cell names by url (http, https, file), path on disk or base64 data ("data:image/png;base64,...").</summary>
    public static class BinaryImporterDataHelper
    {
        private static readonly HttpClient httpClient = PHttpClientFactory.Instance.CreateClient(null);

        public static async Task<ImportBinaryData> GetBinaryData(Guid binaryId, DataType dataType, string cellString, CancellationToken cancellationToken)
        {
            byte[] data;
            string fileName, fileExtension;
            if (cellString.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                int comma = cellString.IndexOf(',');
                string mediaType = cellString.Substring(5, cellString.IndexOf(';') - 5);
                data = Convert.FromBase64String(cellString.Substring(comma + 1));
                fileName = binaryId == Guid.Empty ? "base64" : binaryId.ToString();
                fileExtension = mediaType.Contains("/") ? mediaType.Substring(mediaType.IndexOf('/') + 1) : "";
            }
            else
            {
                string path;
                if (Uri.TryCreate(cellString, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    data = await httpClient.GetByteArrayAsync(uri).ConfigureAwait(false);
                    path = uri.AbsolutePath;
                }
                else
                {
                    path = uri != null && uri.IsFile ? uri.LocalPath : cellString;
                    data = File.ReadAllBytes(path);
                }
                fileName = Path.GetFileNameWithoutExtension(path);
                fileExtension = Path.GetExtension(path).TrimStart('.');
            }
            cancellationToken.ThrowIfCancellationRequested();
            return new ImportBinaryData
            {
                FileName = fileName,
                FileExtension = fileExtension,
                FilePath = cellString,
                Checksum = ByteArrayUtils.GetSqlServerBinaryChecksum(data),
                BinaryStream = new Renraro.Model.Binaries.BinaryStream(data)
            };
        }
    }
}
