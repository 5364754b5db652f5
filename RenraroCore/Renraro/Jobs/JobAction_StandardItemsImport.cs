using System;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.Jobs
{
    public class JobAction_StandardItemsImport : JobAction_Base
    {
        public JobAction_StandardItemsImport() : base(JobActionType.StandardItemsImport)
        {
        }

        /// <summary>A zip holding the workbook and the assets; when null, ExcelBinaryId (and AssetsBinaryId) are used.</summary>
        public Guid? BinaryId { get; set; }
        public Guid ExcelBinaryId { get; set; }
        public Guid? AssetsBinaryId { get; set; }
        public ImportStandardItemsSettings Settings { get; set; }
    }
}
