/*
 * Packages a job's assets into one zip file. It creates a temporary folder with a random name and
 * builds one set of binary request parameters from the job's settings. For each asset id it makes
 * a new parameter object with that id and fetches either the stored original or a rendered image
 * through a database-backed driver. Each result is written into the folder. The folder is then
 * zipped into a single file output. The folder is deleted in the finally block whether the job
 * succeeds, fails or is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Assets;
using Renraro.Data;
using Renraro.Drawing;
using Renraro.Formatters;
using Renraro.Jobs;
using Renraro.Lib.Exceptions;
using Renraro.Lib.Validation;
using Renraro.Model;
using Renraro.Model.Binaries;
using Pims;
using Pims.Dal.MediaService;
using Pims.Dal.MediaService.Driver;

namespace Renraro.ApplicationServer
{
    internal class WorkerTask_AssetDownload: IWorkerTask
    {
        /// <summary>
        /// Returns an empty list when the job has no asset ids. Otherwise it returns exactly one
        /// JobOutput_File holding the zip. Any exception is logged with its message and rethrown.
        /// </summary>
        public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo
            , CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            List<JobOutputBase> jobOutputs = new List<JobOutputBase>();

            // The folder is created before the try block so that the finally block can always
            // delete it, including on the early return for an empty id list.
            DirectoryInfo workingDirectory = CreateTempDirectory();

            try
            {
                token.ThrowIfCancellationRequested();

                IRenraroConnectionStringSettings connectionStringSettings = ConnectionHelper.GetConnectionString();
                ISesInfo sesInfo = SesInfoFactory.CreateSesInfo(connectionStringSettings);

                // A cast with as lets a wrong action type surface as a descriptive
                // ArgumentException rather than an InvalidCastException.
                AssetDownloadJobAction assetDownloadJobAction = jobAction as AssetDownloadJobAction;

                if (assetDownloadJobAction == null)
                    throw new ArgumentException(@"Argument is not instance of AssetDownloadJobAction", "jobAction");

                if (!assetDownloadJobAction.AssetIds.Any())
                {
                    internalLog(LogLevel.Debug, LogMessageKind.AssetDownloadCompleted, "No asset ids specified for job. Ignoring request.");

                    return jobOutputs;
                }

                internalLog(LogLevel.Debug, LogMessageKind.AssetDownloadStart, string.Format("Downloading {0} assets, using '{1}' as working directory.", assetDownloadJobAction.AssetIds.Count, workingDirectory.FullName));

                // Progress starts at 1, and each finished asset adds an equal share of the
                // remaining 99.
                byte progress = 1; //1-99 is used in the loop below
                // Integer division splits 99 across the assets, so the value always fits in a
                // byte. With 3 assets each adds 33 and progress reads 1, 34, 67, 100. With more
                // than 99 assets the share is 0 and progress stays at 1.
                byte progressPerAsset = (byte)(99/assetDownloadJobAction.AssetIds.Count);
                // The lambda captures the local variable, not its current value, so whenever the
                // reporter calls it, it reads the latest progress.
                internalWorkerProgress(job, () => progress);

                // The parameters are built and validated once, using the first id, so invalid
                // options fail before any download starts.
                IBinaryRequestParameters requestParameters = ToBinaryRequestParameters(assetDownloadJobAction.AssetIds.First(), assetDownloadJobAction.Parameters);

                foreach (Guid assetId in assetDownloadJobAction.AssetIds)
                {
                    token.ThrowIfCancellationRequested();

                    internalLog(LogLevel.Debug, LogMessageKind.AssetDownloadProcessingAsset, string.Format("Processing asset {0}", assetId));

                    // A new object is made for each asset. IdRequest, and the format update done
                    // later in GetImageBytesAsync, are applied to this object rather than to the
                    // shared one.
                    BinaryRequestParameters requestParametersWithAssetId = new BinaryRequestParameters(requestParameters)
                    {
                        IdRequest = assetId.ToString()
                    };

                    // Returns without writing a file for an empty id, an asset with no cache info,
                    // or an asset whose data is not found.
                    await processAssetAsync(sesInfo, assetId, requestParametersWithAssetId, workingDirectory, token);

                    progress += progressPerAsset;
                    internalWorkerProgress(job, () => progress);
                }

                token.ThrowIfCancellationRequested();

                internalLog(LogLevel.Debug, LogMessageKind.AssetDownloadCompressingsFiles, "Download complete, compressing and uploading result");

                // Includes subfolders. All files are written at the top of the folder.
                byte[] zipFileBytes = FolderZipper.ZipFolder(workingDirectory, SearchOption.AllDirectories);

                //Get file name
                string assetTypeName = assetDownloadJobAction.Parameters.AssetType == BinaryDataType.Image ? "Images" : "Files";

                // Image downloads give "Images.zip"; every other asset type gives "Files.zip".
                string fileName = string.Format("{0}.zip", assetTypeName);

                jobOutputs.Add(new JobOutput_File(fileName, zipFileBytes));

                internalLog(LogLevel.Debug, LogMessageKind.AssetDownloadCompleted, "Completed");

                return jobOutputs;
            }
            catch (Exception e)
            {
                internalLog(LogLevel.Debug, LogMessageKind.AssetDownloadCompletedWithException, "Completed with exception", e.Message);
                // A bare throw keeps the original stack trace for the job runner.
                throw;
            }
            finally
            {
                // Recursive delete removes the downloaded files together with the folder.
                if (workingDirectory.Exists)
                    workingDirectory.Delete(true);
            }
        }

        /// <summary>
        /// Writes one asset into the working directory. It returns quietly for Guid.Empty, a null
        /// result or DataNotFoundException, so one missing asset does not fail the whole download.
        /// </summary>
        private async Task processAssetAsync(ISesInfo sesInfo, Guid assetId, IBinaryRequestParameters requestParameters, DirectoryInfo workingDirectory, CancellationToken cancellationToken)
        {
            if (requestParameters == null)
                throw new ArgumentNullException(@"requestParameters");

            if (assetId == Guid.Empty)
                return;

            try
            {
                RequestType requestType = requestParameters.BinaryRequestType;

                //For reading binary
                ImageResult imageResult = await GetImageBytesAsync(
                    sesInfo, 
                    requestType,
                    assetId,
                    requestParameters,
                    cancellationToken);

                if (imageResult == null)
                    return;

                // The name is built from the request type, asset id, cached file name, format,
                // size and dpi, then passed through GetNextUniqueFileName for the working
                // directory.
                string fileName = getFileName(workingDirectory, requestType, assetId, imageResult.CacheInfo.FileName, requestParameters);

                string assetPathName = Path.Combine(workingDirectory.FullName, fileName);

                // The outer using disposes the fetched binary stream once its data has been copied
                // to disk.
                using (imageResult.BinaryStream)
                {
                    using (FileStream fsOut = File.OpenWrite(assetPathName))
                    {
                        imageResult.BinaryStream.Data.CopyTo(fsOut);
                    }
                }
            }
            catch (DataNotFoundException)
            {
                //Assets that no longer exist are skipped
            }
        }

        /// <summary>
        /// Pairs the cache info, which supplies the file name, with the stream of bytes to write.
        /// </summary>
        private class ImageResult
        {
            public IBinaryCacheFileNameInfo CacheInfo { get; set; }
            public IBinaryStream BinaryStream { get; set; }
        }

        /// <summary>
        /// Returns null when the driver has no cache info for the asset. Originals and File-type
        /// data are streamed as stored. Everything else is rendered, with defaults for unset
        /// options: default background and canvas colours, Size.Empty, ImageFit.Fit, dpi 0, no POI,
        /// quality 100, LZW TIFF compression and no colour profile.
        /// </summary>
        private async Task<ImageResult> GetImageBytesAsync(ISesInfo sesInfo, RequestType requestType, Guid assetId, IBinaryRequestParameters requestParameters, CancellationToken cancellationToken)
        {
            if (requestParameters == null)
                throw new ArgumentNullException("requestParameters");

            // processAssetAsync already returns early on Guid.Empty, so this throw only guards
            // other callers.
            if (assetId == Guid.Empty)
                throw new ArgumentException(@"Value cannot be null or empty", "assetId");

            IBinaryHandlerDriver driver = getBinaryHandlerDriver(sesInfo, requestType);

            //For reading binary
            IBinaryCacheFileNameInfo binaryCacheInfo = driver.GetBinaryCacheInfo(assetId, requestParameters.BinaryDataType, requestParameters);

            if (binaryCacheInfo == null)
                return null;

            ImageResult result = new ImageResult { CacheInfo = binaryCacheInfo };

            //Setup the Content-Type to be mime (aka text) compatitible (besides original requests where we just stream the binary)
            BinaryRequestParameters.UpdateFormatAndMimeType(requestParameters, binaryCacheInfo.ID);

            if (requestParameters.IsRequestForOriginalImage || requestParameters.BinaryDataType == BinaryDataType.File)
            {
                result.BinaryStream = await driver.GetOriginalBinaryData(assetId, cancellationToken);
            }
            else
            {
                result.BinaryStream = await driver.GetImageData(
                        assetId,
                        PImageIO.GetImageFormat(requestParameters.Format),
                        (requestParameters.BackgroundColor.HasValue
                        ? requestParameters.BackgroundColor.Value
                        : PImageIOOptions.DEFAULT_BACKGROUND_COLOR),
                        (requestParameters.CanvasColor.HasValue
                        ? requestParameters.CanvasColor.Value
                        : PImageIOOptions.DEFAULT_CANVAS_COLOR),
                        (requestParameters.ImageSize.HasValue
                        ? requestParameters.ImageSize.Value
                        : Size.Empty),
                        (requestParameters.Fit.HasValue
                        ? requestParameters.Fit.Value
                        : ImageFit.Fit),
                        requestParameters.Dpi.HasValue ? requestParameters.Dpi.Value : 0.0f,
                        requestParameters.UsePoi.HasValue ? requestParameters.UsePoi.Value : false,
                        requestParameters.PoiX,
                        requestParameters.PoiY,
                        requestParameters.Quality.HasValue ? requestParameters.Quality.Value : 100,
                        requestParameters.TiffCompression.HasValue ? requestParameters.TiffCompression.Value : TiffCompression.Lzw,
                        requestParameters.ColorProfile.HasValue ? requestParameters.ColorProfile.Value : ColorProfile.None,
                        cancellationToken);
            }

            return result;
        }

        /// <summary>
        /// Builds a new driver on every call, which means once per asset. It rereads the connection
        /// string, and the null-conditional leaves the string null if no settings are returned.
        /// </summary>
        private IBinaryHandlerDriver getBinaryHandlerDriver(ISesInfo sesInfo, RequestType requestType)
        {
            return new DriverForDb(
                new DriverForDbSettings(
                    new BinaryHandlerSettings {
                        RenraroDBConnectionString = ConnectionHelper.GetConnectionString()?.RenraroConnectionString
                    },
                    requestType),
                sesInfo.DAL.Binaries);
        }

        private static string getFileName(DirectoryInfo workingDirectory, RequestType requestType, Guid assetId, string assetName, IBinaryRequestParameters requestParameters)
        {
            string fileName = BinaryFileNameBuilder.GetFileNameInclExtension(requestType, assetId, assetName, requestParameters.Format, requestParameters.ImageSize, requestParameters.Dpi);

            return BinaryFileNameBuilder.GetNextUniqueFileName(workingDirectory, fileName);
        }

        /// <summary>
        /// A random GUID under the system temp path keeps concurrent jobs from sharing a folder.
        /// </summary>
        private DirectoryInfo CreateTempDirectory()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        }

        /// <summary>
        /// Maps download options to request parameters. Image assets become RequestType.I and all
        /// others RequestType.B. Unset nullable options stay null, and set ones are passed as
        /// strings. Colours are converted with ColorTranslator.ToHtml, which gives a colour name or
        /// a "#RRGGBB" value. Validation runs before the object is returned.
        /// </summary>
        internal static IBinaryRequestParameters ToBinaryRequestParameters(Guid assetId, AssetDownloadParameters parameters)
        {
            assetId.ThrowIfNullOrEmpty("assetId");
            parameters.ThrowIfNull("parameters");

            BinaryRequestParameters binaryRequestParameters = new BinaryRequestParameters(
                parameters.AssetType == BinaryDataType.Image
                    ? RequestType.I
                    : RequestType.B)
            {
                IdRequest = assetId.ToString(),
                ImageSize = parameters.ImageSize,
                FormatRequest = parameters.Format,
                DpiRequest = parameters.Dpi?.ToString(),
                FitRequest = parameters.ImageFit?.ToString(),
                UsePoiRequest = parameters.UsePoi?.ToString(),
                QualityRequest = parameters.Quality?.ToString(),
                ColorProfileRequest = parameters.ColorProfile?.ToString(),
                TiffCompressionRequest = parameters.TiffCompression?.ToString(),
                UseBinaryIdAsFileNameRequest = parameters.UseBinaryIdAsFilename?.ToString(),
                CanvasColorRequest = parameters.CanvasColor == null ? null : ColorTranslator.ToHtml(parameters.CanvasColor.Value),
                BackgroundColorRequest = parameters.BackgroundColor == null ? null : ColorTranslator.ToHtml(parameters.BackgroundColor.Value)
            };

            binaryRequestParameters.UpdateAndValidateRequestParameters();

            return binaryRequestParameters;
        }
    }
}
