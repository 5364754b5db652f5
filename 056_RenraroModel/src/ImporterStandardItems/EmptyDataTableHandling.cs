namespace Renraro.Model.ImporterStandardItems
{
    /// <summary>
    /// Action to take when importing an (Excel or DataTable) file with
    /// no columns or no rows.
    /// </summary>
    public enum EmptyDataTableHandling
    {
        /// <summary>
        /// Succeed is 0 and is the default value.
        /// </summary>
        Succeed,
        Ignore,
        Fail
    }
}
