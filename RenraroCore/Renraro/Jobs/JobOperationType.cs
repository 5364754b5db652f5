namespace Renraro.Jobs
{
    /// <summary>
    /// What a queued job operation asks the Application Server to do.
    /// </summary>
    public enum JobOperationType
    {
        Job_Start = 1,
        Job_Stop = 2,
        Refresh_GlobalSetting = 3,
        Start = Job_Start
    }
}
