namespace Renraro.Jobs
{
    /// <summary>Asks the Application Server only to answer (log) a ping.</summary>
    public class JobAction_Ping : JobAction_Base
    {
        public JobAction_Ping() : base(JobActionType.Ping)
        {
        }
    }
}
