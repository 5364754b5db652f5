namespace Renraro.Api.Export
{
    public enum ExportStatus
    {
        NotStarted,
        Running,
        Succeeded,
        Failed,
        Stopped
    }
}
