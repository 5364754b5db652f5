using System;
using static Renraro.Api.ImportExportLogger;

namespace Pims.Api.Export
{
    /// <summary>A raw export log entry: its kind and its data (a DataTable of errors, ...).</summary>
    public class ExportLogEventArgs : EventArgs
    {
        public ExportLogEventArgs(ImportExportLogType logMsgType, ImportExportLogDataType dataType, object data)
        {
            LogMsgType = logMsgType;
            DataType = dataType;
            Data = data;
        }

        public ImportExportLogType LogMsgType { get; }
        public ImportExportLogDataType DataType { get; }
        public object Data { get; }
    }
}
