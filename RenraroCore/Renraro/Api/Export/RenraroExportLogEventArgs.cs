using System;
using static Renraro.Api.ImportExportLogger;

namespace Renraro.Api.Export
{
    /// <summary>An export log message.</summary>
    public class RenraroExportLogEventArgs : EventArgs
    {
        public RenraroExportLogEventArgs(ImportExportLogType logType, string message)
        {
            LogType = logType;
            Message = message;
        }

        public ImportExportLogType LogType { get; }
        public string Message { get; }
    }
}
