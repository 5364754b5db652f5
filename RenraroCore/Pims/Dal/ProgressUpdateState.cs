namespace Pims.Dal
{
    public enum ProgressUpdateState
    {
        Running,
        Completed,
        Failed
    }
}
