namespace Pims
{
    /// <summary>The file format a report is written in.</summary>
    public enum ExportStreamingFormat
    {
        PDF,
        XLSX,
        DOCX,
        HTML,
        CSV,
        XML,
        JSON,
        NATIVE_JSON_ZIP
    }
}
