namespace Renraro.Jobs
{
    public class JobAction_ExportActions : JobAction_Base
    {
        public JobAction_ExportActions() : base(JobActionType.ActionExport)
        {
        }

        public ExportActionsParameters Parameters { get; set; } = new ExportActionsParameters();
    }
}
