using System.Xml.Linq;
using Pims.Api;

namespace Renraro.Jobs
{
    public class JobAction_SupplierItemsExport : JobAction_Base
    {
        public JobAction_SupplierItemsExport() : base(JobActionType.SupplierItemsExport)
        {
        }

        public string Query { get; set; }
        public ExportKind ExportKind { get; set; }
        public string Culture { get; set; }
        public string FileName { get; set; }
    }
}
