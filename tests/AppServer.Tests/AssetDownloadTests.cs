using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ImageMagick;
using Pims.Dal.MediaService;
using Renraro;
using Renraro.Api;
using Renraro.ApplicationServer;
using Renraro.Assets;
using Renraro.Formatters;
using Renraro.Model;
using Renraro.Model.Binaries;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_AssetDownload from right behind its SesInfoFactory.CreateSesInfo: each asset
    /// through the worker's own processAssetAsync into its working folder, then zipped.
    /// </summary>
    public class AssetDownloadTests
    {
        [Fact]
        public async Task ImagesAreConvertedToTheRequestedFormatAndSizeAndZipped()
        {
            var settings = TestDatabase.Create("renraro_test_appserver_assets");
            ConnectionHelper.SetConnectionStringOverride(settings);
            var ses = new TestSession(settings.ConnectionString, Cache.Load(settings.ConnectionString), new UserExtended { Id = "tester", DataLanguage = "EN" });
            Guid chair = Guid.NewGuid(), table = Guid.NewGuid(), missing = Guid.NewGuid();
            ses.DAL.Binaries.SaveBinaryData(chair, "chair.png", png(400, 200));
            ses.DAL.Binaries.SaveBinaryData(table, "table.png", png(100, 300));
            var parameters = new AssetDownloadParameters { AssetType = BinaryDataType.Image, Format = "jpg", ImageSize = new Size(80, 80) };
            var worker = Worker.Create("WorkerTask_AssetDownload");
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));

            // The steps DoWorkAsync takes after the session is open, in its order.
            var requestParameters = (IBinaryRequestParameters)Worker.Call(worker.GetType(), "ToBinaryRequestParameters", chair, parameters);
            foreach (Guid assetId in new[] { chair, table, missing })
            {
                var withId = new BinaryRequestParameters(requestParameters) { IdRequest = assetId.ToString() };
                await (Task)Worker.Call(worker, "processAssetAsync", ses, assetId, withId, folder, CancellationToken.None);
            }
            byte[] zip = FolderZipper.ZipFolder(folder, SearchOption.AllDirectories);
            folder.Delete(true);

            using var archive = new ZipArchive(new MemoryStream(zip));
            Assert.Equal(new[] { "chair_80x80.jpg", "table_80x80.jpg" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
            foreach (var entry in archive.Entries)
            {
                using var image = new MagickImage(entry.Open());
                Assert.Equal(MagickFormat.Jpeg, image.Format);
                Assert.Equal((80u, 80u), (image.Width, image.Height));
            }
        }

        [Fact]
        public async Task FilesAreZippedAsStoredAndSameNamedOnesKeptApart()
        {
            var settings = TestDatabase.Create("renraro_test_appserver_files");
            ConnectionHelper.SetConnectionStringOverride(settings);
            var ses = new TestSession(settings.ConnectionString, Cache.Load(settings.ConnectionString), new UserExtended { Id = "tester", DataLanguage = "EN" });
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            ses.DAL.Binaries.SaveBinaryData(first, "manual.pdf", new byte[] { 1, 2, 3 });
            ses.DAL.Binaries.SaveBinaryData(second, "manual.pdf", new byte[] { 4, 5 });
            var worker = Worker.Create("WorkerTask_AssetDownload");
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));

            var requestParameters = (IBinaryRequestParameters)Worker.Call(worker.GetType(), "ToBinaryRequestParameters", first, new AssetDownloadParameters { AssetType = BinaryDataType.File });
            foreach (Guid assetId in new[] { first, second })
                await (Task)Worker.Call(worker, "processAssetAsync", ses, assetId, new BinaryRequestParameters(requestParameters) { IdRequest = assetId.ToString() }, folder, CancellationToken.None);
            byte[] zip = FolderZipper.ZipFolder(folder, SearchOption.AllDirectories);
            folder.Delete(true);

            using var archive = new ZipArchive(new MemoryStream(zip));
            Assert.Equal(new[] { "manual (2).pdf:4,5", "manual.pdf:1,2,3" }, archive.Entries.Select(e =>
            {
                using var data = new MemoryStream();
                e.Open().CopyTo(data);
                return e.FullName + ":" + string.Join(",", data.ToArray());
            }).OrderBy(n => n));
        }

        static byte[] png(uint width, uint height)
        {
            using var image = new MagickImage(MagickColors.Red, width, height);
            image.Format = MagickFormat.Png;
            return image.ToByteArray();
        }
    }
}
