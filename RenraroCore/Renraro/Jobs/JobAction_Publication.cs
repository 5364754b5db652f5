using Renraro.Publication;

namespace Renraro.Jobs
{
    public class JobAction_Publication : JobAction_Base
    {
        public JobAction_Publication() : base(JobActionType.PublicationExportTask)
        {
        }

        public int? PublicationId { get; set; }
        public string PublicationName { get; set; }
        public int? CatalogItemId { get; set; }
        public int? CatalogBaseTypeId { get; set; }
        public int? DataBaseTypeId { get; set; }

        /// <summary>Overrides the stored publication's settings (or stands alone without PublicationId).</summary>
        public PublicationSettings Settings { get; set; }
    }
}
