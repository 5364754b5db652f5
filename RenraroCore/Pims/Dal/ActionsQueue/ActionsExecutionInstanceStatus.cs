namespace Pims.Dal.ActionsQueue
{
    public enum ActionsExecutionInstanceStatus
    {
        Running = 0,
        AbnormalTermination = 1,
    }
}
