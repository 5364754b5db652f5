namespace Renraro.Scheduling
{
    public enum OperationCompleteKind
    {
        Succeeded = 1,
        Failed = 2,
    }
}
