using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ImageMagick;
using Model.Tests;
using Pims.Dal.MediaService;
using Renraro;
using Renraro.Api;
using Renraro.ApplicationServer;
using Renraro.Model;
using Renraro.Assets;
using Renraro.Model.Binaries;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_AssetDownload from right behind its SesInfoFactory.CreateSesInfo: each asset's
    /// request parameters (ToBinaryRequestParameters) and the asset written into the working folder
    /// (processAssetAsync), the worker's own steps.
    /// </summary>
    public class AssetDownloadTests
    {
        [Fact]
        public async Task ImagesAreConvertedToTheRequestedFormatAndSizeAndMissingOnesSkipped()
        {
            var (ses, worker, folder) = start("renraro_test_appserver_assets");
            Guid chair = Guid.NewGuid(), missing = Guid.NewGuid();
            ses.DAL.Binaries.SaveBinaryData(chair, "chair.png", png(400, 200));
            var parameters = new AssetDownloadParameters { AssetType = BinaryDataType.Image, Format = "jpg", ImageSize = new Size(80, 80) };

            foreach (Guid assetId in new[] { chair, missing })
                await process(ses, worker, assetId, parameters, folder);

            var file = Assert.Single(folder.GetFiles());
            Assert.Equal("chair_80x80.jpg", file.Name);
            using var image = new MagickImage(file.FullName);
            Assert.Equal((MagickFormat.Jpeg, 80u, 80u), (image.Format, image.Width, image.Height));
            folder.Delete(true);
        }

        [Fact]
        public async Task FilesAreKeptAsStoredAndSameNamedOnesKeptApart()
        {
            var (ses, worker, folder) = start("renraro_test_appserver_files");
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            ses.DAL.Binaries.SaveBinaryData(first, "manual.pdf", new byte[] { 1, 2, 3 });
            ses.DAL.Binaries.SaveBinaryData(second, "manual.pdf", new byte[] { 4, 5 });

            foreach (Guid assetId in new[] { first, second })
                await process(ses, worker, assetId, new AssetDownloadParameters { AssetType = BinaryDataType.File }, folder);

            Assert.Equal(new[] { "manual (2).pdf:4,5", "manual.pdf:1,2,3" },
                folder.GetFiles().Select(f => f.Name + ":" + string.Join(",", File.ReadAllBytes(f.FullName))).OrderBy(n => n));
            folder.Delete(true);
        }

        static (TestSession, object, DirectoryInfo) start(string database)
        {
            var settings = TestDatabase.Create(database);
            ConnectionHelper.SetConnectionStringOverride(settings);
            var ses = new TestSession(settings.ConnectionString, Cache.Load(settings.ConnectionString), new UserExtended { Id = "tester", DataLanguage = "EN" });
            return (ses, Worker.Create("WorkerTask_AssetDownload"), Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
        }

        static Task process(TestSession ses, object worker, Guid assetId, AssetDownloadParameters parameters, DirectoryInfo folder)
            => (Task)Worker.Call(worker, "processAssetAsync", ses, assetId,
                (IBinaryRequestParameters)Worker.Call(worker.GetType(), "ToBinaryRequestParameters", assetId, parameters), folder, CancellationToken.None);

        static byte[] png(uint width, uint height)
        {
            using var image = new MagickImage(MagickColors.Red, width, height);
            image.Format = MagickFormat.Png;
            return image.ToByteArray();
        }
    }
}
