using System.Collections.Generic;
using System.Xml.Linq;
using Renraro.Pdf;
using Renraro.Report;

namespace Renraro.Jobs
{
    public class JobAction_ExportReportData : JobAction_Base
    {
        public JobAction_ExportReportData() : base(JobActionType.ExportReportData)
        {
        }

        public int? ReportId { get; set; }
        public string ReportName { get; set; }
        public List<string> Languages { get; set; }
        public List<int> ContextItemIDs { get; set; }
        public int? LeftFeatureId { get; set; }
        public int? RightFeatureId { get; set; }
        public PdfImageQuality? ImageQuality { get; set; }
        public Pims.ExportStreamingFormat? StreamFormat { get; set; }

        /// <summary>The report's input parameters (PXmlOutputParameters XML).</summary>
        public XDocument Parameters { get; set; }

        public ExportReportDataOutputParams OutputParams { get; set; }
    }
}
