namespace Renraro.Jobs
{
    public class JobAction_RenraroQuery : JobAction_Base
    {
        public JobAction_RenraroQuery() : base(JobActionType.RenraroQuery)
        {
        }

        /// <summary>The XML query to run.</summary>
        public string Query { get; set; }
    }
}
