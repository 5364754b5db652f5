using System;
using System.IO;
using Pims;
using Pims.Api.Export;
using static Renraro.Api.ImportExportLogger;

namespace Renraro.Api.Export
{
    /// <summary>
    /// Base of the exporters: status, stop request and logging. GetExporter gives the exporter of
    /// an export type; this build has the action exporter.
    /// </summary>
    public abstract class RenraroExporterBase : IRenraroExporter
    {
        protected RenraroExporterBase(ISesInfo sesInfo, string context)
        {
            SesInfo = sesInfo;
            Context = context;
        }

        public event EventHandler<RenraroExportLogEventArgs> LogEvent;

        public event EventHandler<ExportLogEventArgs> RawLogEvent;

        protected ISesInfo SesInfo { get; }

        protected string Context { get; }

        protected ExportStatus Status { get; set; } = ExportStatus.NotStarted;

        protected bool StopRequested { get; private set; }

        public static IRenraroExporter GetExporter(ExportType exportType, string context, ISesInfo sesInfo)
        {
            switch (exportType)
            {
                case ExportType.ExportActions:
                    return new ActionExporter(sesInfo, context);
                default:
                    throw new NotSupportedException($"Export type {exportType} needs the item export engine, which is not part of this build.");
            }
        }

        public abstract void Export();

        public abstract void SaveDataToStream(Stream stream, string fileName);

        public void Stop()
        {
            StopRequested = true;
        }

        public ExportStatus GetStatus() => Status;

        protected void Log(ImportExportLogType logType, string message)
        {
            LogEvent?.Invoke(this, new RenraroExportLogEventArgs(logType, message));
        }

        /// <summary>Logs an error and hands it on as a DataTable row (Message, Value).</summary>
        protected void LogError(string message, string value)
        {
            Log(ImportExportLogType.Errors, message);
            var table = new System.Data.DataTable();
            table.Columns.Add(ImportExportLogFieldNames.Message);
            table.Columns.Add(ImportExportLogFieldNames.Value);
            table.Rows.Add(message, value);
            RawLogEvent?.Invoke(this, new ExportLogEventArgs(ImportExportLogType.Errors, ImportExportLogDataType.DataTable, table));
        }
    }
}
