using System;
using static Renraro.Api.ImportExportLogger;

namespace Pims.Api.Import
{
    /// <summary>A raw import log entry: its kind and its data (a DataSet of errors, ...).</summary>
    public class ImportLogEventArgs : EventArgs
    {
        public ImportLogEventArgs(ImportExportLogType logMsgType, ImportExportLogDataType dataType, object data)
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
