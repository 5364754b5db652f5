namespace Pims.Dal.ActionsQueue
{
    public enum LogSource
    {
        MainTask = 1,
        ActionExecution = 2,
        Listener = 3,
    }
}
