/*
 * Runs an import job. It connects, validates the job's creator for write access, fetches the
 * uploaded binary and writes it into the temp folder, unzipping it first unless it is stored raw.
 * That file path is then handed to an importer chosen from the action's import type. Two local
 * handlers stay attached only while Import runs: one forwards non-debug log messages and stops the
 * importer once cancellation is requested, and the other captures an error message for the failure
 * text. A Stopped status becomes OperationCanceledException and FinishedWithErrors becomes an
 * exception. Only on success is the temp file deleted and a null result returned.
 */
using Pims;
using Pims.Dal;
using Pims.Api.Import;
using Pims.Api.ImportExportLogger;
using Renraro.Api.Output;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Data;

using Renraro;
using Renraro.Data;
using Renraro.Formatters;
using System;

using Renraro.Api;
using Renraro.Api.Import;
using Renraro.Api.ImportExportLogger;
using Renraro.Report;
using Renraro.Queries.Xml;
using Renraro.Logging;
using Renraro.Jobs;
using Renraro.Model;

using Binary = Renraro.Lib.File.Binary;
using System.IO;
using JobsHelper = Pims.Dal.JobsHelper;

namespace ZendeNia
{
    class WorkerTask_Import : IWorkerTask
    {
        public Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            JobAction_Import importJobAction = jobAction as JobAction_Import;
            // A wrong action type fails here with an explicit message, before any connection is
            // opened.
            if(importJobAction == null)
                throw new Exception("JobAction is not an JobAction_Import job.");

#pragma warning disable CA2000 // Dispose objects before losing scope
            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_Import_GettingConnectionStringFromConfigFile, "Getting Connection String", null);
            IRenraroConnectionStringSettings connStr = ConnectionHelper.GetConnectionString();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_Import_ConnectingToDatabase, "Connecting to Database", null);
            SesInfo sesInfo = new SesInfo();
            sesInfo.Connect(connStr);
            // The job's creator is validated for write access right after connecting, before any
            // binary is read.
            sesInfo.ValidateUserByID(job.CreatedBy, UserAccessType.Write);
            token.ThrowIfCancellationRequested();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_DownloadingBinariesFromDatabase, "Downloading Binaries from Database", null);
            // Without a BinaryId there is nothing to download, so the job fails before touching
            // the binaries table.
            if (!importJobAction.BinaryId.HasValue)
                throw new Exception("BinaryId was not supplied on JobAction.");
            byte[] bytes = JobsHelper.JobsBinaryHelper.GetBinary(sesInfo.DAL.Binaries, importJobAction.BinaryId.Value);
            token.ThrowIfCancellationRequested();

            //Store the uploaded file to the disk before importing it using the Renraro Api. 
            string tmpPath = StoreToTemporaryFile(bytes, importJobAction.GetBinaryStoragerKind(), importJobAction.Filename, token);
            token.ThrowIfCancellationRequested();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_CreatingRenraroImporter, "Creating Renraro Importer", null);
            // getImporter appends ' via application server' to the context before choosing the
            // importer by type.
            IRenraroImporter importer = getImporter(sesInfo, importJobAction.ImportType, importJobAction.Context);
            token.ThrowIfCancellationRequested();


            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_SettingImportParameters, "Setting import parameters", null);
            // Parameters and file are loaded before the handlers below are attached, so log events
            // raised while loading are not forwarded or used for cancellation.
            importer.SetParameters(importJobAction.Parameters);
            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_LoadingDataIntoImporter, "Loading data into importer", null);
            importer.LoadFile(tmpPath);
            token.ThrowIfCancellationRequested();

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_Calling_Importer, "Calling Importer", null);
            // Captured by the importer_RawLogEvent closure, which writes it, and read after Import
            // returns to build the failure message.
            string firstErrorMessage = null;
            (importer as RenraroImporterBase).RawLogEvent += importer_RawLogEvent;
            importer.LogEvent += Importer_LogEvent;
            // The finally block detaches both handlers even when Import throws, so the importer
            // keeps no references to this call's closures.
            try
            {
                importer.Import();
            }
            finally
            {
                if (importer != null)
                {
                    (importer as RenraroImporterBase).RawLogEvent -= importer_RawLogEvent;
                    importer.LogEvent -= Importer_LogEvent;
                }
            }

            // Stopped can result from Importer_LogEvent calling Stop after the token was
            // cancelled.
            ImportStatus? importStatus = importer?.GetStatus();
            if (importStatus == ImportStatus.Stopped)
            {
                internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_DoneImporting, "Import was stopped", null);
                // Reported as cancellation; because this throws, the cleanup below is skipped and
                // the temp file stays on disk.
                throw new OperationCanceledException();
            }
            token.ThrowIfCancellationRequested();
            if (importStatus == ImportStatus.FinishedWithErrors)
            {
                // For example, a captured message 'Bad row' gives "Import failed. First error
                // message was: 'Bad row'." followed by the hint to see the import log; with
                // nothing captured only "Import failed." and the hint remain.
                throw new Exception((!string.IsNullOrEmpty(firstErrorMessage) ?
                    "Import failed.\r\n\r\n First error message was: '" + firstErrorMessage + "'." :
                    "Import failed.")
                    + "\r\n\r\nRefer to import log for more information.");
            }

            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_RunningCleanUpAfterImport, "Running cleanup after import", null);
            // Runs only on success; every throw above leaves the file in the temp folder.
            if (File.Exists(tmpPath))
            {
                File.Delete(tmpPath);
            }
            internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_DoneImporting, "Done importing", null);
            // An import produces no file, so the finished task carries a null output.
            return Task.FromResult<JobOutputBase>(null);
#pragma warning restore CA2000 // Dispose objects before losing scope

            // A local function, so it can reach token, importer and internalLog; cancellation is
            // acted on only when the importer raises a log event, and Stop is requested before the
            // message is logged.
            void Importer_LogEvent(object sender, RenraroImportLogEventArgs logEventData)
            {
                if (token.IsCancellationRequested)
                {
                    importer?.Stop();
                }

                // Null events and Debug messages are dropped; others are logged at Trace level,
                // for example "[Import log][Warning] some text".
                if (logEventData == null || logEventData.LogType == ImportExportLogType.Debug)
                    return;

                string logValue = string.Format("[Import log][{0}] {1}", logEventData.LogType, logEventData.Message);

                internalLog.Invoke(LogLevel.Trace, LogMessageKind.TR_Jobs_AS_RenraroImporterLogEvent, logValue, null);
            }

            void importer_RawLogEvent(object sender, ImportLogEventArgs importLogEventArgs)
            {
                // Only error events whose payload is a data table are inspected; from the
                // ImportErrors table, the Message column of the first row is kept.
                if (importLogEventArgs.LogMsgType == ImportExportLogType.Error && importLogEventArgs.DataType == ImportExportLogDataType.Datatable)
                {
                    DataSet dataSet = importLogEventArgs.Data as DataSet;

                    // A payload that is not a DataSet, or one with no tables, returns without
                    // changing the captured message.
                    if (dataSet?.Tables == null)
                        return;

                    if (dataSet.Tables.Contains("ImportErrors"))
                    {
                        DataTable Errors = dataSet.Tables["ImportErrors"];
                        // Every step is null-conditional, so an empty table yields null and the
                        // generic failure text is used.
                        firstErrorMessage = Errors?.Rows?.Cast<DataRow>()?.FirstOrDefault()?.Field<string>("Message");
                    }
                }
            }
        }

        /// <summary>
        /// Raw files are written unchanged; any other storage kind is unzipped, and fileName is
        /// replaced by the name that UnzipData reports.
        /// </summary>
        internal static string StoreToTemporaryFile(byte[] rawBytes, BinaryStorageKind binaryStoragerKind, string fileName, CancellationToken token)
        {
            byte[] fileData = binaryStoragerKind == BinaryStorageKind.RawFileInDatabase ? rawBytes :
            //else
            // Unzip files if they are zipped.
            FolderZipper.UnzipData(rawBytes, out fileName);
            token.ThrowIfCancellationRequested();

            string tempFolder = Path.GetFullPath(Path.GetTempPath());
            // A trailing separator is added so that the prefix test below cannot accept a sibling
            // folder such as Temp2 for Temp.
            if (!tempFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                tempFolder += Path.DirectorySeparatorChar;

            string tmpPath = Path.GetFullPath(Path.Combine(tempFolder, fileName));
            // A name holding '..' or a rooted path resolves outside the temp folder and is
            // rejected; for example, '..\x.csv' resolves to the parent folder and fails this
            // check.
            if (!tmpPath.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase))
                throw new Exception(String.Format("Invalid file name '{0}' for import.", fileName));

            // WriteAllBytes overwrites any existing file with the same name.
            File.WriteAllBytes(tmpPath, fileData);

            return tmpPath;
        }

        private IRenraroImporter getImporter(SesInfo sesInfo, string importTypeStr, string context)
        {
            // For example, 'Upload' becomes 'Upload via application server'; a null context
            // becomes ' via application server'.
            context = context + " via application server";

            ImportType importType = getImportType(importTypeStr);
            return RenraroImporterBase.GetImporter(importType, Invoker.RENRARO_WCF, context, sesInfo);
        }

        private ImportType getImportType(string importType)
        {
            ImportType result;
            // Parsing ignores case, and Enum.TryParse also accepts numeric strings, even ones that
            // match no defined member.
            if (!Enum.TryParse(importType, true, out result))
            {
                throw new Exception("Invalid import type 'importType' value!");
            }

            return result;
        }
    }
}
