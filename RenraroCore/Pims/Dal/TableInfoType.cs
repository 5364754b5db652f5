namespace Pims.Dal
{
    /// <summary>Which log table a <see cref="TableInfo"/> tells of.</summary>
    public enum TableInfoType
    {
        Logs,
        Specs,
        Binaries,
    }
}
