using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using Pims;
using Pims.Api.Import;
using Pims.Dal;
using static Renraro.Api.ImportExportLogger;

namespace Renraro.Api.Import
{
    /// <summary>
    /// Base of the importers: status, stop request and logging. GetImporter gives the importer of
    /// an import type; this build has the action importer (the item and feature importers belong
    /// to the item engine, which it does not have).
    /// </summary>
    public abstract class RenraroImporterBase : IRenraroImporter
    {
        protected RenraroImporterBase(ISesInfo sesInfo, string context)
        {
            SesInfo = sesInfo;
            Context = context;
        }

        public event EventHandler<RenraroImportLogEventArgs> LogEvent;

        public event EventHandler<ImportLogEventArgs> RawLogEvent;

        protected ISesInfo SesInfo { get; }

        protected string Context { get; }

        protected XDocument Parameters { get; private set; }

        protected ImportStatus Status { get; set; } = ImportStatus.NotStarted;

        protected bool StopRequested { get; private set; }

        public static IRenraroImporter GetImporter(ImportType importType, Invoker invoker, string context, ISesInfo sesInfo)
        {
            switch (importType)
            {
                case ImportType.Action:
                    return new ActionImporter(sesInfo, context);
                default:
                    throw new NotSupportedException($"Import type {importType} needs the item import engine, which is not part of this build.");
            }
        }

        public void SetParameters(XDocument parameters)
        {
            Parameters = parameters;
        }

        public abstract void LoadFile(string path);

        public abstract Task Import(SecurityHandling securityHandling);

        public void Stop()
        {
            StopRequested = true;
        }

        public ImportStatus GetStatus() => Status;

        protected void Log(ImportExportLogType logType, string message)
        {
            LogEvent?.Invoke(this, new RenraroImportLogEventArgs(logType, message));
        }

        /// <summary>Logs an error and hands it on as a DataSet with an ImportErrors table.</summary>
        protected void LogError(string message, string value)
        {
            Log(ImportExportLogType.Errors, message);
            var errors = new System.Data.DataSet();
            System.Data.DataTable table = errors.Tables.Add(ImportExportLogTableNames.ImportErrors);
            table.Columns.Add(ImportExportLogFieldNames.Message);
            table.Columns.Add(ImportExportLogFieldNames.Value);
            table.Rows.Add(message, value);
            RawLogEvent?.Invoke(this, new ImportLogEventArgs(ImportExportLogType.Errors, ImportExportLogDataType.DataSet, errors));
        }
    }
}
