namespace Pims.Dal
{
    public class BinaryProcessingStatus : IBinaryProcessingStatus
    {
        public BinaryProcessingStatus(ProgressUpdateState currentState, string error = null)
        {
            CurrentState = currentState;
            Error = error;
        }

        public ProgressUpdateState CurrentState { get; }
        public string Error { get; }
    }
}
