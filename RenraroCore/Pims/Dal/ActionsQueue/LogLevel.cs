namespace Pims.Dal.ActionsQueue
{
    /// <summary>
    /// Level of an actions-queue log entry; the numbers line up with the job log levels the
    /// master level comes from (Renraro.Jobs.LogLevel).
    /// </summary>
    public enum LogLevel
    {
        Full = 5,
        Debug = 10,
        Medium = 20,
        Information = 30,
        Warning = 40,
        Error = 50,
    }
}
