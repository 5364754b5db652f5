using System;
using static Renraro.Api.ImportExportLogger;

namespace Renraro.Api.Import
{
    /// <summary>An import log message.</summary>
    public class RenraroImportLogEventArgs : EventArgs
    {
        public RenraroImportLogEventArgs(ImportExportLogType logType, string message)
        {
            LogType = logType;
            Message = message;
        }

        public ImportExportLogType LogType { get; }
        public string Message { get; }
    }
}
