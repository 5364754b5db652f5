/*
 * Runs an import job. It opens a session as the job's creator and fetches the uploaded binary by
 * BinaryId. The binary is written, unzipped when it is stored zipped, to a file in the system temp
 * folder. An importer is then created from the job's import-type string, given the job parameters
 * and file, and awaited while local handlers capture an error text and stop the importer on
 * cancellation. Stopped maps to OperationCanceledException and Failed to an Exception. After a
 * successful import the temp file is deleted and an empty output list is returned.
 */
using Renraro.Api.Import;
using Renraro.Jobs;
using Renraro.Utilities;
using Pims;
using Pims.Dal;
using Serilog.Context;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer
{
	internal class WorkerTask_Import : IWorkerTask
	{
		public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
		{
			// Read JObAction
			JobAction_Import importJobAction = jobAction as JobAction_Import;

			if (importJobAction == null)
			{
				throw new Exception("JobAction is not an JobAction_Import job.");
			}

			// Get connection string
			internalLog(LogLevel.Debug, LogMessageKind.GettingConnectionString, "Getting Connection String");
			var connectionStringSettings = ConnectionHelper.GetConnectionString();

			// Create session
			internalLog(LogLevel.Debug, LogMessageKind.ConnectingToDatabase, "Connecting to Database");
			// The session runs as job.CreatedBy with Standard access, so the import works under
			// the identity of the user who created the job.
			ISesInfo sesInfo = Pims.SesInfoFactory.CreateSesInfo(connectionStringSettings, job.CreatedBy, Renraro.Model.UserAccessType.Standard);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Download binaries
			internalLog(LogLevel.Debug, LogMessageKind.DownloadingBinariesFromDatabase, "Downloading Binaries from Database");
			// BinaryId is checked here, after the session is opened, and its absence fails the job
			// before any download.
			if (importJobAction.BinaryId == null)
			{
				throw new Exception("BinaryId was not supplied on JobAction.");
			}
			byte[] rawbytes = Pims.Dal.JobsHelper.JobsBinaryHelper.GetBinary(sesInfo.DAL.Binaries, importJobAction.BinaryId.Value);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Unzip binary and store it to a temporary file
			string importDataFilePath = StoreToTemporaryFile(rawbytes, importJobAction.GetBinaryStoragerKind(), importJobAction.Filename, token);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Create Importer
			internalLog(LogLevel.Debug, LogMessageKind.CreatingRenraroImporter, "Creating Renraro Importer");
			// Throws ArgumentException for an unparseable type string and
			// PModuleNotLicensedException for Legacy without the license.
			IRenraroImporter importer = getImporter(sesInfo, importJobAction.ImportType, importJobAction.Context);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Set parameters
			internalLog(LogLevel.Debug, LogMessageKind.SettingImportParameters, "Setting import parameters");
			importer.SetParameters(importJobAction.Parameters);

			// Load data into importer
			internalLog(LogLevel.Debug, LogMessageKind.LoadingDataIntoImporter, "Loading data into importer");
			importer.LoadFile(importDataFilePath);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Call import
			internalLog(LogLevel.Debug, LogMessageKind.CallingImporter, "Calling Importer");

			// Subscribe to log event
			string firstErrorMessage = null; // Keep track of the first error message, so it's possible to return it in the exception if import fails. Enables smarter UI responses to exceptions from jobs.
			// When an error event carries a DataSet with the ImportErrors table, the Message of
			// that table's first row replaces firstErrorMessage. The null-conditional chain sets
			// it to null if the table has no rows.
			void rawLogCb(object sender, Pims.Api.Import.ImportLogEventArgs importLogEventArgs)
			{
				if (importLogEventArgs.LogMsgType == Renraro.Api.ImportExportLogger.ImportExportLogType.Errors)
				{
					if (importLogEventArgs.DataType == Pims.Api.ImportExportLogger.ImportExportLogDataType.DataSet)
					{
						DataSet ds = (importLogEventArgs.Data as DataSet);
						if (ds?.Tables != null && ds.Tables.Contains(Pims.Api.ImportExportLogger.ImportExportLogTableNames.ImportErrors))
						{
							firstErrorMessage = ds.Tables[Pims.Api.ImportExportLogger.ImportExportLogTableNames.ImportErrors]
														?.Rows
														?.Cast<DataRow>()
														?.FirstOrDefault()
														?.Field<string>(Renraro.Api.ImportExportLogger.ImportExportLogFieldNames.Message);
						}
					}
				}
			}
			// Import receives no token, so each log event checks for cancellation and requests
			// Stop(). Null and Debug-type events are dropped; the rest go to the job log at Debug
			// level with an "[Import log][type]" prefix.
			void logCb(object sender, Renraro.Api.Import.RenraroImportLogEventArgs logEventData)
			{
				if (token.IsCancellationRequested)
				{
					importer?.Stop();
				}

				if (logEventData == null || logEventData.LogType == Renraro.Api.ImportExportLogger.ImportExportLogType.Debug)
				{
					// Not important
					return;
				}

				string message = string.Format("[Import log][{0}] {1}", logEventData.LogType, logEventData.Message);
				internalLog(LogLevel.Debug, LogMessageKind.RenraroImportLogEvent, message);
			};

			(importer as RenraroImporterBase).RawLogEvent += rawLogCb;
			importer.LogEvent += logCb;
			try
			{
				// ReadAndWrite is passed as the security handling for the import run.
				await importer.Import(SecurityHandling.ReadAndWrite);
			}
			finally
			{
				if (importer != null)
				{
					(importer as RenraroImporterBase).RawLogEvent -= rawLogCb;
					importer.LogEvent -= logCb;
				}
			}

			// Test if stopped
			var status = importer?.GetStatus();
			// Checked before the token so that a stop requested from logCb reports as cancellation
			// rather than as a failed import.
			if (status == ImportStatus.Stopped)
			{
				internalLog(LogLevel.Debug, LogMessageKind.ImportWasStopped, "Import was stopped");
				throw new OperationCanceledException();
			}

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			var importStatus = status;
			if (importStatus == Renraro.Api.Import.ImportStatus.Failed)
			{
				throw new Exception((String.IsNullOrEmpty(firstErrorMessage) ? "Import failed." : "Import failed.\r\n\r\n First error message was: '" + firstErrorMessage + "'.") + "\r\n\r\nRefer to import log for more information.");
			}

			// Cleanup
			internalLog(LogLevel.Debug, LogMessageKind.RunningCleanupAfterImport, "Running cleanup after import");
			// Reached only when the import neither stopped, was cancelled nor failed; the
			// exceptions above leave the file in place.
			if (File.Exists(importDataFilePath))
			{
				File.Delete(importDataFilePath);
			}

			// Ready
			internalLog(LogLevel.Debug, LogMessageKind.DoneImporting, "Done importing");

			// Return successful
			return new List<JobOutputBase>();
		}

		/// <summary>
		/// Writes the job binary into the temp folder and returns its full path. With
		/// BinaryStorageKind.None the bytes are written as they are under the given name. Any other
		/// kind unzips them, and the name comes from the unzip call's out parameter instead of the
		/// caller's.
		/// </summary>
		internal static string StoreToTemporaryFile(byte[] rawBytes, BinaryStorageKind binaryStoragerKind, string fileName, CancellationToken token)
		{
			byte[] bytes;
			if (binaryStoragerKind == BinaryStorageKind.None)
			{
				bytes = rawBytes;
			}
			else
			{
				bytes = Renraro.Formatters.FolderZipper.UnzipData(rawBytes, out fileName);
			}

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			string tempPath = System.IO.Path.GetFullPath(System.IO.Path.GetTempPath());
			// A trailing separator keeps the prefix test exact: without it "C:\Temp" would also
			// match a path under "C:\TempOther".
			if (!tempPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				tempPath += System.IO.Path.DirectorySeparatorChar;
			}
			string importDataFilePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(tempPath, fileName));
			// Names that resolve outside the temp folder are rejected. "..\x.csv" normalises to
			// the parent folder, and an absolute name replaces tempPath in Path.Combine, so both
			// fail this test.
			if (!importDataFilePath.StartsWith(tempPath, StringComparison.OrdinalIgnoreCase))
			{
				throw new Exception("Invalid import file name '" + fileName + "'.");
			}
			System.IO.File.WriteAllBytes(importDataFilePath, bytes);
			return importDataFilePath;
		}

		internal static IRenraroImporter getImporter(ISesInfo sesInfo, string importTypeStr, string context)
		{
			ImportType i = getImportType(importTypeStr);
			// Legacy imports need the LegacyImport license flag on the session; all other types
			// skip this check.
			if (i == ImportType.Legacy && !sesInfo.License.LegacyImport)
			{
				throw new PModuleNotLicensedException("LegacyImport");
			}

			// For example, context "Upload" becomes "Upload via application server".
			context = context + " via application server";

			IRenraroImporter importer = global::Renraro.Api.Import.RenraroImporterBase.GetImporter(i, Invoker.ApplicationServer, context, sesInfo);
			return importer;
		}

		private static ImportType getImportType(string importType)
		{
			ImportType result;
			// Parsing ignores case, so "legacy" maps to ImportType.Legacy; an unparseable string
			// fails with ArgumentException.
			if (!Enum.TryParse(importType, true, out result))
			{
				throw new ArgumentException("Invalid import type '" + importType + "' value!");
			}
			return result;
		}
	}
}
