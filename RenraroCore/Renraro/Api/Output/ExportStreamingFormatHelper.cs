using Pims;
using Renraro.Report;

namespace Renraro.Api.Output
{
    /// <summary>File extensions (with the dot) of the report output formats.</summary>
    public static class ExportStreamingFormatHelper
    {
        public static string GetExtentionFromExportFormat(ExportStreamingFormat format)
        {
            return format == ExportStreamingFormat.NATIVE_JSON_ZIP ? ".zip" : "." + format.ToString().ToLowerInvariant();
        }

        public static string GetExtentionFromOutputType(ReportDataOutputType outputType)
        {
            return "." + outputType.ToString().ToLowerInvariant();
        }
    }
}
