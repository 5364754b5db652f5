namespace Pims.Dal.ActionsQueue
{
    public enum ActionsQueueExecutionStatus
    {
        Pending = 0,
        Executing = 1,
        Merged = 2,
        Success = 3,
        Error = 4,
        AbnormalTermination = 5,
    }
}
