namespace Pims
{
    /// <summary>Outcome of ISesInfo.ValidateAccess.</summary>
    public class AccessValidationResult
    {
        public AccessValidationResult(bool hasFailed, string message)
        {
            HasFailed = hasFailed;
            Message = message;
        }

        public bool HasFailed { get; }
        public string Message { get; }
    }
}
