using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobAction_Report_Native : JobAction_Base
    {
        public JobAction_Report_Native() : base(JobActionType.NativeExcelReport)
        {
        }

        public int? ReportId { get; set; }
        public List<int> ContextItemIDs { get; set; }
        public int? LeftFeatureId { get; set; }
        public int? RightFeatureId { get; set; }
        public XDocument Parameters { get; set; }
    }
}
