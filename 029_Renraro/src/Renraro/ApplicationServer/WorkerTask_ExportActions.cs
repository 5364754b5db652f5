/*
 * Runs an action-export job on the application server. It opens a database session from the
 * configured connection string and gets an exporter for ExportType.ExportActions. The exporter
 * receives the requested action IDs and the ID mode, then runs while two local handlers watch its
 * log events. One handler keeps an error text for the failure exception; the other forwards log
 * lines and asks the exporter to stop once the token is cancelled. A stopped export ends as
 * OperationCanceledException and a failed one as an Exception. A successful one yields one
 * JobOutput_File with the saved bytes under the requested file name.
 */
using Renraro.Api.Export;
using Renraro.Api.Import;
using Renraro.Jobs;
using Pims;
using Pims.Dal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer
{
	internal class WorkerTask_ExportActions : IWorkerTask
	{
		public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
		{
			List<JobOutputBase> jobOutputs = new List<JobOutputBase>();

			// Read JObAction
			JobAction_ExportActions exportActionsJobAction = jobAction as JobAction_ExportActions;

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Get connection string
			internalLog(LogLevel.Debug, LogMessageKind.GettingConnectionString, "Getting Connection String");
			var connectionStringSettings = ConnectionHelper.GetConnectionString();

			// Create session
			internalLog(LogLevel.Debug, LogMessageKind.ConnectingToDatabase, "Connecting to Database");
			ISesInfo sesInfo = Pims.SesInfoFactory.CreateSesInfo(connectionStringSettings);

			// Create Exporter
			internalLog(LogLevel.Debug, LogMessageKind.CreatingRenraroExporter, "Creating Renraro Action Exporter");
			var exporter = this.getExporter(sesInfo);

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			// Set export parameters
			internalLog(LogLevel.Debug, LogMessageKind.SettingExportParameters, "Setting export parameters");
			// True only for ContentFormat.AsIdWithExcludedContainer; every other content format
			// exports without IDs.
			bool exportWithIds = exportActionsJobAction.Parameters.ContentFormat == Renraro.Model.ContentFormat.AsIdWithExcludedContainer;

			(exporter as ActionExporter).ExportWithIds = exportWithIds;
			(exporter as ActionExporter).ActionIds = exportActionsJobAction.Parameters.ActionIds;

			// Call export
			internalLog(LogLevel.Debug, LogMessageKind.CallingRenraroExporter, "Calling Action Exporter");

			// Subscribe to log event
			string firstErrorMessage = null; // Keep track of the first error message, so it's possible to return it in the exception if export fails. Enables smarter UI responses to exceptions from jobs.
			// Each error event that carries a DataTable with at least one row replaces
			// firstErrorMessage with that first row. The text therefore reflects the latest such
			// event. A Message of "Unknown action" with Value "42" becomes "Unknown action, value:
			// 42", and an empty Value leaves just the message.
			void rawLogCb(object sender, Pims.Api.Export.ExportLogEventArgs exportLogEventArgs)
			{
				if (exportLogEventArgs.LogMsgType == Renraro.Api.ImportExportLogger.ImportExportLogType.Errors)
				{
					if (exportLogEventArgs.DataType == Pims.Api.ImportExportLogger.ImportExportLogDataType.DataTable)
					{
						DataTable dt = (exportLogEventArgs.Data as DataTable);
						DataRow firstRow = dt?.Rows?.Cast<DataRow>()?.FirstOrDefault();
						if (firstRow != null)
						{
							string baseMessage = firstRow.Field<string>(Pims.Api.ImportExportLogger.ImportExportLogFieldNames.Message);
							string value = firstRow.Field<string>(Pims.Api.ImportExportLogger.ImportExportLogFieldNames.Value);
							firstErrorMessage = string.IsNullOrEmpty(value) ? baseMessage : baseMessage + ", value: " + value;
						}
					}
				}
			}
			// Export() is given no token, so cancellation is checked here on every log event and
			// turned into a Stop() request. Null and Debug-type events are dropped; all others are
			// forwarded to the job log at Debug level with an "[Export log][type]" prefix.
			void logCb(object sender, Renraro.Api.Export.RenraroExportLogEventArgs logEventData)
			{
				if (token.IsCancellationRequested)
				{
					exporter?.Stop();
				}

				if (logEventData == null || logEventData.LogType == Renraro.Api.ImportExportLogger.ImportExportLogType.Debug)
				{
					// Not important
					return;
				}

				string message = string.Format("[Export log][{0}] {1}", logEventData.LogType, logEventData.Message);
				internalLog(LogLevel.Debug, LogMessageKind.RenraroImportLogEvent, message);
			};

			(exporter as Renraro.Api.Export.RenraroExporterBase).RawLogEvent += rawLogCb;
			exporter.LogEvent += logCb;
			try
			{
				exporter.Export();
			}
			finally
			{
				// The handlers are removed even when Export throws, so the exporter's events no
				// longer point at these closures after this method leaves.
				if (exporter != null)
				{
					(exporter as Renraro.Api.Export.RenraroExporterBase).RawLogEvent -= rawLogCb;
					exporter.LogEvent -= logCb;
				}
			}

			// Test if stopped
			var status = exporter?.GetStatus();
			// Stopped is tested before the token so that a stop requested by logCb surfaces as
			// cancellation rather than as a failed export.
			if (status == ExportStatus.Stopped)
			{
				internalLog(LogLevel.Debug, LogMessageKind.ExportWasStopped, "Export was stopped");
				throw new OperationCanceledException();
			}

			// Throw if cancel requested
			token.ThrowIfCancellationRequested();

			var exportStatus = status;
			if (exportStatus == Renraro.Api.Export.ExportStatus.Failed)
			{
				// Without a captured error the message is just "Export failed." plus the pointer
				// to the export log; otherwise the stored text is quoted in between.
				throw new Exception((String.IsNullOrEmpty(firstErrorMessage) ? "Export failed." : "Export failed.\r\n\r\n First error message was: '" + firstErrorMessage + "'.") + "\r\n\r\nRefer to export log for more information.");
			}

			// Generate export actions file
			internalLog(LogLevel.Debug, LogMessageKind.GeneratingExportActionsFile, "Generating export actions file");
			// MemoryStream.ToArray copies the whole buffer whatever the stream position, so the
			// stream is not rewound after SaveDataToStream writes into it.
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				exporter.SaveDataToStream(ms, exportActionsJobAction.Parameters.Filename);
				jobOutputs.Add(new JobOutput_File(exportActionsJobAction.Parameters.Filename, ms.ToArray()));
				await Task.CompletedTask;
				return jobOutputs;
			}
		}

		private Api.Export.IRenraroExporter getExporter(ISesInfo sesInfo)
		{
			// This context text is handed to the exporter factory together with the session.
			string context = "Export actions via application server";
			Api.Export.IRenraroExporter exporter = Api.Export.RenraroExporterBase.GetExporter(Api.Export.ExportType.ExportActions, context, sesInfo);
			return exporter;
		}
	}
}
