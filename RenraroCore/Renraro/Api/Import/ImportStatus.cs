namespace Renraro.Api.Import
{
    public enum ImportStatus
    {
        NotStarted,
        Running,
        Succeeded,
        Failed,
        Stopped
    }
}
