namespace Renraro.Jobs
{
    /// <summary>
    /// The kind of work a job action asks for; the Application Server picks its worker by it.
    /// </summary>
    public enum JobActionType
    {
        Ping = 1,
        ExecuteAction,
        Import,
        SupplierItemsImport,
        StandardItemsImport,
        SupplierItemsExport,
        RenraroQuery,
        ActionExport,
        ExportReportData,
        Report,
        NativeExcelReport,
        PublicationExportTask,
        SendEmail,
        Test_SendTestEmail,
        AssetDownload,
        Test_LogEverySecond,
        Test_FailAfterXSec_OnlyFirstYAttempts,
        Test_ByteArrayInput,
        Test_CountNoOfBytes,
        ExecuteAiTemplate
    }
}
