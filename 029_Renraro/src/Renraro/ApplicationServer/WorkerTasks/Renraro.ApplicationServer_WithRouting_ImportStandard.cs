/*
 * Imports standard items for a job from an Excel file, optionally together with an archive of
 * binary assets. The task opens a session bound to the job's creator. It gets the Excel and asset
 * streams either from one stored zip, split by ImportUnzipContainer, or from two separately stored
 * binaries. It then hands both streams, the import settings and the token to the importer and
 * turns the importer's counts into one job output. ImportUnzipContainer keeps each unzipped entry
 * as a named in-memory stream and picks entries by extension.
 */
using Renraro.Data;
using Renraro.ImporterStandardItems;
using Renraro.ImporterStandardItems.Statistics;
using Renraro.Jobs;
using Renraro.Lib;
using Pims;
using Pims.Dal.JobsHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer.WorkerTasks {

    /// <summary>
    /// Holds the entries of a zip as pairs of file name and stream; it requires exactly one .xlsx
    /// entry and allows at most one .zip entry.
    /// </summary>
    public class ImportUnzipContainer {

        private Dictionary<string, MemoryStream> fileNameStreamDictionary;
        private const string excelFileExtension = ".xlsx";
        private const string assetFileExtension = ".zip";

        public ImportUnzipContainer(byte[] zippedBytes) {
            using (var ms = new MemoryStream(zippedBytes)) {
                // Every entry is unpacked into the dictionary here, while the input stream is
                // still open.
                Renraro.Formatters.StreamZipper.UnzipStream(ms, out fileNameStreamDictionary, out _);
            }
        }

        public void GetExcelNameAndFile(out string excelFileName, out Stream excelStream) {
            var files = getFiles(fileNameStreamDictionary.Keys.ToList(), excelFileExtension);

            // Validate!
            if (files.Count() > 1) {
                throw new Exception($"Multiple excel-files found in Job Data.");
            }
            if (!files.Any()) {
                throw new Exception($"No excel-file found in zipped file (must have extension '{excelFileExtension}'.");
            }
            // End Validate

            excelFileName = files.Single();
            // Returns the stream held in the dictionary, not a copy, so repeated calls share one
            // stream and its position.
            excelStream = fileNameStreamDictionary[excelFileName];
        }

        public Stream GetExcelStream() {
            GetExcelNameAndFile(out string excelFileName, out Stream excelStream);
            return excelStream;
        }


        public void GetAssetNameAndFile(out string assetFileName, out Stream assetStream) {
            var files = getFiles(fileNameStreamDictionary.Keys.ToList(), assetFileExtension);

            // Validate!
            if (files.Count() > 1) {
                throw new Exception($"Multiple asset-files found in Job Data.");
            }
            // End Validate

            assetFileName = files.FirstOrDefault(); // can be null..
            // With no .zip entry, both outputs are null, and the importer then gets a null asset
            // stream.
            assetStream = assetFileName==null?null: fileNameStreamDictionary[assetFileName];
        }

        public Stream GetAssetStream() {
            GetAssetNameAndFile(out string assetFileName, out Stream assetStream);
            return assetStream;
        }

        /// <summary>
        /// Only the last extension is compared, ignoring case: from 'Data.XLSX', 'img.zip' and
        /// 'data.xlsx.bak', the extension '.xlsx' selects only 'Data.XLSX'.
        /// </summary>
        private List<string> getFiles(List<string> fileNames, string extension) {
            return fileNames
                .Where(fn => Path.GetExtension(fn).Equals(extension, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

    }


    /// <summary>
    /// DoWorkAsync stores the session, token and log callback in fields at its start so the private
    /// helpers can use them; the helpers are valid only after that point, and overlapping calls on
    /// one instance would overwrite each other's fields.
    /// </summary>
    public class WorkerTask_StandardItemsImport : IWorkerTask {

        private ISesInfo _sesInfo;
        private CancellationToken _token;
        private InternalDoLog _internalLog;

        public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) {

            var jobOutputs = new List<JobOutputBase>();
            
            // Unlike the other tasks, a wrong action type fails here with an explicit message
            // instead of leading to a null cast.
            if (jobAction is not JobAction_StandardItemsImport jobActionTyped) {
                throw new Exception("JobAction is not an JobAction_StandardItemsImport job.");
            }

            _internalLog = internalLog;
            _token = token;

            _internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ItemsImport_ConnectToDatabase_GetConnectionString, "Getting Connection String");
            IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

            _internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ItemsImport_ConnectToDatabase, "Connecting to Database");
            _sesInfo = SesInfoFactory.CreateSesInfo(connectionString, job.CreatedBy);
            _token.ThrowIfCancellationRequested();

            Stream excelStream;
            Stream assetStream;

            // A single BinaryId takes precedence; ExcelBinaryId and AssetsBinaryId are used only
            // when it is null.
            if (jobActionTyped.BinaryId != null) {
                getStreamsFromZipFile(jobActionTyped.BinaryId.Value, out excelStream, out assetStream);
            }
            else {
                excelStream = getExcelStream(jobActionTyped.ExcelBinaryId);
                assetStream = getAssetStreamIfAny(jobActionTyped.AssetsBinaryId);
            }

            _internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ItemsImport_Importing, "Importing data");
            // The importer receives the same token, the context label from getContext and the job
            // id, along with the session and both streams.
            ImporterStandardItemsResult result = await Renraro.ImporterStandardItems.ImporterStandardItems.ImportFromExcelFileWithBinaries(_sesInfo, excelStream, assetStream, jobActionTyped.Settings, Invoker.Renraro, _token, context: getContext(jobActionTyped), jobId: job.Id);
            jobOutputs.Add(new JobOutput_StandardItemsImport(result.ToDisplayString(), result.ItemsInserted, result.ItemsUpdated, result.BinariesUploaded, result.NoOfWarnings));
            _internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ItemsImport_Importing_Done, "Done importing");

            return jobOutputs;
        }

        private void getStreamsFromZipFile(Guid binaryId, out Stream excelStream, out Stream assetStream) {

            _internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ItemsImport_ConnectToDatabase_DownloadZip, "Downloading Zip-file from Database");
            byte[] zippedBytes = downloadBytesFromBinaryId(_sesInfo, binaryId);
            _token.ThrowIfCancellationRequested();

            _internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ItemsImport_UnzipZip, "Unzipping Zipped files");
            // The downloaded bytes are unzipped once here, and ImportUnzipContainer unzips the
            // result again into named entries, so the stored binary must unpack to a zip archive
            // whose entries are the Excel file and the optional asset zip.
            var unzippedBytes = Renraro.Formatters.FolderZipper.UnzipData(zippedBytes, out _);

            ImportUnzipContainer container = new ImportUnzipContainer(unzippedBytes); // Interchange container
            // Throws if the archive has no .xlsx entry or more than one.
            excelStream = container.GetExcelStream();
            assetStream = container.GetAssetStream();

            _token.ThrowIfCancellationRequested();

        }

        private Stream getExcelStream(Guid? excelBinaryId) {

            _internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ItemsImport_ConnectToDatabase_DownloadExcel, "Downloading Excel-file from Database");
            if (excelBinaryId == null) {
                throw new Exception("No BinaryId supplied for Excel-file to import");
            }

            var excelBytes = downloadBytesFromBinaryId(_sesInfo, excelBinaryId.Value);
            // If the download returns null, the Excel stream is null here rather than an exception
            // being raised.
            var excelStream = excelBytes == null ? null : new MemoryStream(excelBytes);
            _token.ThrowIfCancellationRequested();

            return excelStream;
        }

        private Stream getAssetStreamIfAny(Guid? assetBinaryId) { 
            Stream assetStream = null;
            if (assetBinaryId != null) {
                _internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ItemsImport_ConnectToDatabase_DownloadAssets, "Downloading Asset-file from Database");
                // Asset bytes are downloaded only when an id is given; otherwise the method
                // returns null.
                assetStream = new MemoryStream(downloadBytesFromBinaryId(_sesInfo, assetBinaryId.Value));
                _token.ThrowIfCancellationRequested();
            }
            return assetStream;
        }

        private string getContext(JobAction_StandardItemsImport jobAction) {
            // Example: BaseFeatureName 'Asset' and KeyColumnName 'Code' give 'PAS - Asset
            // (KeyColumnName: Code)'.
            return $"PAS - {jobAction.Settings.BaseFeatureName} (KeyColumnName: {jobAction.Settings.KeyColumnName})";
        }

        private static byte[] downloadBytesFromBinaryId(ISesInfo sesInfo, Guid binaryId) {
            return JobsBinaryHelper.GetBinary(sesInfo.DAL.Binaries, binaryId);
        }
    }

}
