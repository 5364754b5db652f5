namespace Pims.Dal
{
    /// <summary>How saving a binary went: Completed, or Failed with the error.</summary>
    public interface IBinaryProcessingStatus
    {
        ProgressUpdateState CurrentState { get; }
        string Error { get; }
    }
}
