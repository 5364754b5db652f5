namespace Renraro.Report
{
    /// <summary>How report data is exported: its file type and whether a header row is written.</summary>
    public class ExportReportDataOutputParams
    {
        public ReportDataOutputType OutputType { get; set; } = ReportDataOutputType.Csv;

        public bool IncludeHeader { get; set; } = true;
    }
}
