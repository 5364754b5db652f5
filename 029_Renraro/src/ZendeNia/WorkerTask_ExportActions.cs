/*
 * Exports selected actions to a file for one job action. It connects a session using the
 * configured connection string, creates an export-engine exporter and sets ID inclusion and the
 * action IDs from the job parameters. It then runs the export while relaying its log events. A
 * stopped status becomes a cancellation, a failed status becomes an exception carrying the
 * captured error text, and otherwise the saved data becomes a file output held in memory.
 */
using System;
using Renraro.Data;
using Pims;
using Pims.Api.Export;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Api.Export;
using Renraro.Jobs;

namespace ZendeNia {
	class WorkerTask_ExportActions : IWorkerTask {
		public async Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) {
			// instantiateWorker sends ExportActions actions here; the as cast yields null for any
			// other action type.
			var jobActionExportActions = jobAction as JobAction_ExportActions;

			internalLog(LogLevel.Debug, LogMessageKind.ExportActions_GettingConnectionString, "Getting Connection String");
			var connectionString = ConnectionHelper.GetConnectionString();

			internalLog(LogLevel.Debug, LogMessageKind.ExportActions_ConnectingToDatabase, "Connecting to Database");
			var sesInfo = new SesInfo();
			sesInfo.Connect(connectionString);

			// Cancellation is checked between the slow setup steps, since neither the connection
			// nor the exporter takes the token.
			token.ThrowIfCancellationRequested();

			// Create Exporter
			internalLog(LogLevel.Debug, LogMessageKind.ExportActions_CreatingExporter, "Creating Renraro Action Exporter");
			var exporter = this.getExporter(sesInfo);

			token.ThrowIfCancellationRequested();

			// Specify export parameters
			internalLog(LogLevel.Debug, LogMessageKind.ExportActions_SettingParameters, "Setting export parameters");
			((ActionExporter)exporter).ExportWithIds = (jobActionExportActions.Parameters.ContentFormat == Renraro.Model.ContentFormat.ContentWithId);
			((ActionExporter)exporter).ActionIds = jobActionExportActions.Parameters.ActionIds;

			// Run Export
			internalLog(LogLevel.Debug, LogMessageKind.ExportActions_CallingExporter, "Calling Action Exporter");
			// Set by rawLogHandler from the first row of each error summary event; a later such
			// event replaces it.
			string firstErrorMessage = null;
			EventHandler<ExportLogEventArgs> rawLogHandler = delegate (object sender, ExportLogEventArgs exportLogEventArgs) {
				// Only error-type summary events whose data is a DataTable are used. A row with
				// Message "Bad code" and Value "7" yields "Bad code, value: 7"; an empty Value
				// leaves just the message.
				if (exportLogEventArgs.LogMsgType == Renraro.Api.ImportExportLogger.ImportExportLogType.Error && exportLogEventArgs.DataType == Pims.Api.ImportExportLogger.ImportExportLogDataType.SummaryAllMsgs) {
					var dataTable = exportLogEventArgs.Data as DataTable;
					var dataRow = dataTable?.Rows?.Cast<DataRow>()?.FirstOrDefault();
					if (dataRow != null) {
						var message = dataRow.Field<string>("Message");
						var value = dataRow.Field<string>("Value");
						firstErrorMessage = string.IsNullOrEmpty(value) ? message : message + ", value: " + value;
					}
				}
			};

			// The exporter takes no token, so each log event checks the token and calls Stop. A
			// cancel is therefore noticed only when the exporter next raises a log event. Plain
			// log entries are dropped; other types are relayed at Debug level.
			EventHandler<RenraroExportLogEventArgs> logHandler = delegate(object sender, RenraroExportLogEventArgs logEventData) {
				if(token.IsCancellationRequested) {
					exporter?.Stop();
				}

				if (logEventData == null || logEventData.LogType == Renraro.Api.ImportExportLogger.ImportExportLogType.Log) {
					return;
				}

				var fullLogMessage = $"[Export log][{logEventData.LogType}] {logEventData.Message}";
				internalLog(LogLevel.Debug, LogMessageKind.ExportActions_LogLine, fullLogMessage);
			};

			((RenraroExporterBase) exporter).RawLogEvent += rawLogHandler;
			exporter.LogEvent += logHandler;

			// Handlers are detached even if Export throws, so the exporter stops holding closures
			// over the token, logger and error message.
			try {
				exporter.Export();
			} finally {
				if (exporter != null) {
					((RenraroExporterBase) exporter).RawLogEvent -= rawLogHandler;
					exporter.LogEvent -= logHandler;
				}
			}

			var exportStatus = exporter?.GetStatus();
			if(exportStatus == ExportStatus.Stopped) {
				internalLog(LogLevel.Debug, LogMessageKind.ExportActions_Stopped, "Export was stopped");
				// Turning a stop into OperationCanceledException makes WorkerTask treat it as a
				// cancellation, with no retry.
				throw new OperationCanceledException();
			}

			// Also catches a cancel that arrived after the last log event, when the exporter was
			// not stopped.
			token.ThrowIfCancellationRequested();

			if (exportStatus == ExportStatus.Failed) {
				// A plain exception, so WorkerTask retries the whole job if attempts remain.
				throw new Exception((!string.IsNullOrEmpty(firstErrorMessage) ? "Export failed.\r\n\r\n First error message was: '" + firstErrorMessage + "'." : "Export failed.") + "\r\n\r\nRefer to export log for more information.");
			}

			// Persist result
			internalLog(LogLevel.Debug, LogMessageKind.ExportActions_GeneratingFile, "Generating export actions file");
			using (var stream = new MemoryStream()) {
				exporter.SaveDataToStream(stream, jobActionExportActions.Parameters.Filename);
				var result = new JobOutput_File(jobActionExportActions.Parameters.Filename, stream.ToArray());
				// The method awaits nothing else; awaiting a completed task only satisfies the
				// async signature and continues synchronously.
				await Task.CompletedTask;
				return result;
			}
		}

		/// <summary>
		/// Each call builds a new export-engine exporter bound to the given session, under a fixed
		/// descriptive name.
		/// </summary>
		private IRenraroExporter getExporter(SesInfo sesInfo) {
			var name = "Export actions via application server";
			return RenraroExporterBase.GetExporter(ExportType.ExportEngine, name, sesInfo);
		}
	}
}
