namespace Renraro.Api
{
    /// <summary>The kinds, data types and field names of import and export log entries.</summary>
    public class ImportExportLogger
    {
        public enum ImportExportLogType
        {
            Debug,
            Information,
            Warnings,
            Errors
        }

        public enum ImportExportLogDataType
        {
            None,
            DataTable,
            DataSet
        }

        public static class ImportExportLogFieldNames
        {
            public const string Message = "Message";
            public const string Value = "Value";
        }

        public static class ImportExportLogTableNames
        {
            public const string ImportErrors = "ImportErrors";
        }
    }
}
