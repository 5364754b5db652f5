/*
 * Runs a background job that turns a stored query into a downloadable export file. DoWorkAsync
 * connects to the database using the configured connection string, validates the job's creator,
 * resolves the requested culture, runs the XML query into a table, and passes that table to the
 * supplier-items exporter, which returns a spreadsheet stream and a zipped-binaries stream. The
 * export kind then picks one of those streams, or zips both into one archive. The chosen stream is
 * copied into a byte array and returned as a file output named from the job action's FileName plus
 * an extension. Cancellation is checked after each stage, and the work runs synchronously before
 * an already-completed task is returned.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Pims;
using Pims.Dal.JobsHelper;
using Pims.Dal;
using Pims.Api.Queries;
using Pims.Api;
using Renraro.ExporterSupplierItems;
using Renraro.Jobs;
using Renraro.Logging;
using Renraro.Lib.Formatters;
using Renraro.Formatters;
using ZendeNia;

namespace Renraro.ApplicationServer
{
    public class WorkerTask_PTableExport : IWorkerTask
    {
        public Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            // Any other action type, or null, makes the cast yield null, so the job fails before
            // any connection is opened.
            var jobActionExport = jobAction as JobAction_PTableExport;
            if (jobActionExport == null)
            {
                throw new Exception("JobAction is not an JobAction_PTableExport job.");
            }

            internalLog(LogLevel.Info, LogMessageKind.ExportPTable_1, "Getting Connection String");
            var connectionStringSettings = ConnectionHelper.GetConnectionString();

            internalLog(LogLevel.Info, LogMessageKind.ExportPTable_2, "Connecting to Database");
            var sesInfo = new SesInfo();
            sesInfo.Connect(connectionStringSettings);
            // Cancellation is checked only between stages, so a request made during a long stage,
            // such as the query, takes effect once that stage returns.
            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Info, LogMessageKind.ExportPTable_3, $"Validating user '{job.CreatedBy}'");
            validateOrganizationUserOrRenraroUser(sesInfo, job.CreatedBy);
            token.ThrowIfCancellationRequested();

            var culture = jobActionExport.Culture;
            internalLog(LogLevel.Info, LogMessageKind.ExportPTable_5, $"Getting culture by name {culture}");
            var cultureInfo = gettingCultureInfo(culture);
            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Info, LogMessageKind.ExportPTable_6, "Executing query");
            var pTable = executeQuery(sesInfo, jobActionExport.Query);
            token.ThrowIfCancellationRequested();

            var exportKind = jobActionExport.ExportKind;
            internalLog(LogLevel.Info, LogMessageKind.ExportPTable_7, $"Doing export for {nameof(ExportKind)} '{exportKind}')");
            // doExport rewinds both output streams, so later stages read them from their first
            // byte.
            doExport(sesInfo, pTable, cultureInfo, exportKind, out var excelStream, out var zippedBinariesStream);
            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Info, LogMessageKind.ExportPTable_8, $"Creating result-file stream{(exportKind == ExportKind.Together ? " (Zipping data- and assets-files into one)" : "")}");
            getResultStreamAndFileExtension(exportKind, excelStream, zippedBinariesStream, out var resultStream, out var fileExtension);
            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Info, LogMessageKind.ExportPTable_9, $"Creating Job Result with result-file");
            // For example, FileName "report" with OnlyData gives "report.xlsx", and with
            // OnlyBinaries or Together it gives "report.zip".
            var outputFileName = $"{jobActionExport.FileName}.{fileExtension}";
            // The copy reads from the stream's current position, which the earlier rewinds set to
            // the start.
            var resultFileBytes = toByteArray(resultStream);
            var outputFile = new JobOutput_File(outputFileName, resultFileBytes);
            token.ThrowIfCancellationRequested();

            // All the work has already run on the calling thread, so the result is wrapped in a
            // completed task.
            return Task.FromResult((JobOutputBase)outputFile);
        }

        private static void validateOrganizationUserOrRenraroUser(SesInfo sesInfo, string usedId)
        {
            // The creator id is tried as an organization user only when it has that id's shape. If
            // that check is skipped or fails, the id is validated as a plain user id, and Throw is
            // called on whichever result came last.
            var validation = Model.Util.CouldBeValidOrganizationUserId(usedId) ? sesInfo.ValidateOrganizationUserByEmailOrUserId(usedId) : null;
            if (validation == null || validation.HasFailed)
            {
                validation = sesInfo.ValidateUserByID(usedId);
            }

            validation.Throw();
        }

        private static CultureInfo gettingCultureInfo(string culture)
        {
            try
            {
                // GetCultureInfo rejects unknown or null names. The wrapper rethrows with the
                // requested name in the message, which makes a bad job setting visible in the
                // job's failure.
                return CultureInfo.GetCultureInfo(culture);
            }
            catch (Exception e)
            {
                throw new Exception($"Error finding a culture using culture name '{culture}'. Error message was {e.Message}.");
            }
        }

        private Pims.Api.PTable executeQuery(ISesInfo sesInfo, string query)
        {
            // The query text is parsed as XML, so a job action holding another query format fails
            // here.
            var pQuery = new PXmlQuery(query, InputType.XML);
            return sesInfo.DAL.Table.ExecuteQuery(pQuery);
        }


        private void doExport(
            ISesInfo sesinfo,
            Pims.Api.PTable pTable,
            CultureInfo cultureInfo,
            ExportKind exportKind,
            out Stream excelStream,
            out Stream zippedBinariesStream)
        {
            Renraro.ExporterSupplierItems.ExporterSupplierItems.ExportPTable(
                sesinfo, 
                pTable,
                cultureInfo,
                exportKind,
                out excelStream,
                out zippedBinariesStream);

            // The null-conditional calls let either stream be absent without failing.
            excelStream?.Seek(0, SeekOrigin.Begin);
            zippedBinariesStream?.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// exportKind is typed as object, so each case matches a boxed ExportKind constant. Any
        /// other value, including null, reaches the default branch and fails the job.
        /// </summary>
        private static void getResultStreamAndFileExtension(object exportKind, Stream excelStream, Stream zippedBinariesStream, out Stream resultStream, out string extension)
        {
            excelStream?.Seek(0, SeekOrigin.Begin);
            zippedBinariesStream?.Seek(0, SeekOrigin.Begin);

            switch (exportKind)
            {
                case ExportKind.OnlyData:
                    resultStream = excelStream;
                    extension = "xlsx";
                    break;
                case ExportKind.OnlyBinaries:
                    resultStream = zippedBinariesStream;
                    extension = "zip";
                    break;
                case ExportKind.Together:
                    // Together builds a new zip with two entries, named by the data-file and
                    // assets-file constants, holding the spreadsheet and the binaries zip. It is
                    // then rewound so toByteArray copies the archive from its start.
                    resultStream = createZipFile(new System.Collections.Generic.Dictionary<string, Stream> { { ApplicationServerConstants.DataFileName, excelStream }, { ApplicationServerConstants.AssetsFileName, zippedBinariesStream } });
                    resultStream.Seek(0, SeekOrigin.Begin);
                    extension = "zip";
                    break;
                default:
                    throw new Exception($"{nameof(ExportKind)} '{exportKind}' is unknown");
            }
        }

        private static Stream createZipFile(System.Collections.Generic.Dictionary<string, Stream> fileNames)
        {
            return StreamZipper.ZipStream(fileNames);
        }

        /// <summary>
        /// Copies everything from the source stream's position to its end into a new array. The
        /// source stream is not disposed here.
        /// </summary>
        private byte[] toByteArray(Stream sourceStream)
        {
            using (var ms = new MemoryStream())
            {
                sourceStream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
