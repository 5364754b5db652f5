using System.Collections.Generic;
using System.Xml.Linq;
using Renraro.Pdf;

namespace Renraro.Jobs
{
    public class JobAction_Report : JobAction_Base
    {
        public JobAction_Report() : base(JobActionType.Report)
        {
        }

        public int? ReportId { get; set; }
        public string ReportName { get; set; }
        public List<string> Languages { get; set; }
        public List<int> ContextItemIDs { get; set; }
        public int? LeftFeatureId { get; set; }
        public int? RightFeatureId { get; set; }
        public PdfImageQuality? ImageQuality { get; set; }
        public int? CustomDPI { get; set; }
        public Pims.ExportStreamingFormat? StreamFormat { get; set; }
        public XDocument Parameters { get; set; }
    }
}
