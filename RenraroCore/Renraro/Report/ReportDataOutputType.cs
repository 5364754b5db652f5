namespace Renraro.Report
{
    /// <summary>The file type report data is exported as.</summary>
    public enum ReportDataOutputType
    {
        Csv,
        Xml,
        Json
    }
}
