/*
 * Runs a background job that imports supplier items from an uploaded zip stored as a binary. It
 * connects and validates the job's creator the same way the export worker does, then builds import
 * settings from the job action: new-item status, mandatory-values handling and culture. The binary
 * is downloaded by its id and unzipped into a map from entry name to stream. Exactly one .xlsx
 * entry and at most one .zip entry are then handed to the supplier-items importer. No file output
 * is produced, and cancellation is not checked once the import has started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pims;
using Pims.Api;
using Pims.Dal;
using Pims.Dal.JobsHelper;
using Renraro.Data;
using Renraro.ImporterSupplierItems;
using Renraro.Jobs;
using Renraro.Logging;
using Renraro.Lib.Formatters;
using Renraro.Formatters;
using Renraro.ImporterSupplierItems.Statistics;
using Renraro.Model;
using ZendeNia;

namespace Renraro.ApplicationServer
{
    public class WorkerTask_PTableImport : IWorkerTask
    {
        /// <summary>
        /// Entry names are matched against these extensions case-insensitively, and the leading dot
        /// is needed because Path.GetExtension includes it.
        /// </summary>
        private const string excelFileExtension = ".xlsx";
        private const string assetFileExtension = ".zip";

        public Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            //Get Jobaction
            var jobActionImport = jobAction as JobAction_PTableImport;
            if (jobActionImport == null)
            {
                throw new Exception("JobAction is not an JobAction_PTableImport job.");
            }

            internalLog(LogLevel.Info, LogMessageKind.ImportPTable_1, "Getting Connection String");
            var connectionStringSettings = ConnectionHelper.GetConnectionString();

            internalLog(LogLevel.Info, LogMessageKind.ImportPTable_2, "Connecting to Database");
            var sesInfo = new SesInfo();
            sesInfo.Connect(connectionStringSettings);
            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Info, LogMessageKind.ImportPTable_3, $"Validating user '{job.CreatedBy}'");
            validateOrganizationUserOrRenraroUser(job, sesInfo);
            token.ThrowIfCancellationRequested();

            //Getting settings
            var supplierItemsImportSettings = new ImportSupplierItemsSettings(
                invoker: Invoker.ApplicationServer,
                commandTimeout: SupplierItemsImportDefaults.CommandTimeout,
                wantedNewItemStatus: jobActionImport.WantedNewItemStatus,
                mandatoryValuesHandling: jobActionImport.MandatoryValuesHandling,
                cultureInfo: gettingCultureInfo(jobActionImport));

            // The settings, culture included, are built before this download, so an unknown
            // culture name fails the job before any binary is fetched.
            internalLog(LogLevel.Info, LogMessageKind.ImportPTable_4, $"Downloading Zip-file from Database", null);
            var zippedFileBytes = downloadZipFileFromBinaryId(sesInfo, jobActionImport.BinaryId);
            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Info, LogMessageKind.ImportPTable_6, $"Unzipping Zipped files");
            var zippedFileName = string.Empty;
            // The downloaded bytes are unzipped twice. FolderZipper.UnzipData returns a byte array
            // that is itself a zip, and unzipToFileNameStreamDictionary opens that array into
            // entry names and streams.
            var fileNameDictionary = unzipToFileNameStreamDictionary(FolderZipper.UnzipData(zippedFileBytes, out zippedFileName));
            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Info, LogMessageKind.ImportPTable_8, "Importing data");
            // No cancellation check follows, so once the import begins it runs to completion or
            // failure.
            importData(sesInfo, fileNameDictionary, supplierItemsImportSettings);
            internalLog(LogLevel.Info, LogMessageKind.ImportPTable_9, "Done importing");

            // A successful import yields a null output, because its effect is in the database.
            return Task.FromResult<JobOutputBase>(null);
        }

        private static void validateOrganizationUserOrRenraroUser(Job job, SesInfo sesInfo)
        {
            var usedId = job.CreatedBy;
            var validation = Model.Util.CouldBeValidOrganizationUserId(usedId) ? sesInfo.ValidateOrganizationUserByEmailOrUserId(job.CreatedBy) : null;
            if (validation == null || validation.HasFailed)
            {
                validation = sesInfo.ValidateUserByID(usedId);
            }

            validation.Throw();
        }

        private static CultureInfo gettingCultureInfo(JobAction_PTableImport jobAction_PTableImportImport)
        {
            CultureInfo cultureInfo;
            var culture = jobAction_PTableImportImport.Culture;

            try
            {
                cultureInfo = CultureInfo.GetCultureInfo(culture);
            }
            catch (Exception e)
            {
                throw new Exception($"Error finding a culture using culture name '{culture}'. Error message was {e.Message}.");
            }

            return cultureInfo;
        }

        private static byte[] downloadZipFileFromBinaryId(SesInfo sesInfo, Guid? binaryId)
        {
            // A missing BinaryId fails the job, since there is no upload to read.
            if (!binaryId.HasValue)
            {
                throw new Exception("BinaryId was not supplied on JobAction.");
            }

            return JobsBinaryHelper.GetBinary(sesInfo.DAL.Binaries, binaryId.Value);
        }

        private static Dictionary<string, MemoryStream> unzipToFileNameStreamDictionary(byte[] zippedBytes)
        {
            Dictionary<string, MemoryStream> fileNames;
            // The wrapping stream is disposed once UnzipStream returns, and its second out value
            // is discarded.
            using (var ms = new MemoryStream(zippedBytes))
            {               
                StreamZipper.UnzipStream(ms, out fileNames, out _);
            }

            return fileNames;
        }

        private static void importData(SesInfo sesInfo, Dictionary<string, MemoryStream> fileNameStreamDictionary, ImportSupplierItemsSettings settings)
        {
            // The spreadsheet is required and the asset archive is optional. For example, entries
            // "items.xlsx" and "assets.zip" supply both streams; "items.xlsx" alone passes a null
            // asset stream; two .xlsx entries throw.
            getExcelFile(fileNameStreamDictionary, out var excelFileName, out var excelStream);
            getAssetFile(fileNameStreamDictionary, out var assetFileName, out var assetStream);
            ImporterSupplierItems.ImporterSupplierItems.ImportFromExcelFileWithBinaries(sesInfo, excelStream, assetStream, settings, out var statistics);
        }

        private static void getExcelFile(Dictionary<string, MemoryStream> fileNames, out string excelFileName, out Stream excelStream)
        {
            var foundExcelFiles = getFiles(fileNames.Keys.ToList(), excelFileExtension);
            // The check for multiple files comes before the check for none, so Single below always
            // finds exactly one name.
            if (foundExcelFiles.Count() > 1)
            {
                throw new Exception("Multiple excel-files found in Job Data.");
            }

            if (!foundExcelFiles.Any())
            {
                throw new Exception("No excel-file found in zipped file (must have extension '.xlsx'.");
            }

            excelFileName = foundExcelFiles.Single();
            excelStream = fileNames[excelFileName];
        }

        private static void getAssetFile(Dictionary<string, MemoryStream> fileNames, out string assetFileName, out Stream assetStream)
        {
            var foundAssetFiles = getFiles(fileNames.Keys.ToList(), assetFileExtension);
            if (foundAssetFiles.Count() > 1)
            {
                throw new Exception("Multiple asset-files found in Job Data.");
            }

            // FirstOrDefault gives null when no .zip entry exists, and the stream then stays null
            // rather than causing a dictionary lookup failure.
            assetFileName = foundAssetFiles.FirstOrDefault();
            assetStream = (assetFileName != null ? fileNames[assetFileName] : null);
        }

        private static List<string> getFiles(List<string> fileNames, string extension)
        {
            // Only the final extension counts, so an entry such as "images/pack.ZIP" yields ".ZIP"
            // and matches ".zip", while "data.xlsx.bak" matches neither extension.
            return fileNames.Where(fn => Path.GetExtension(fn).Equals(extension, StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
}
