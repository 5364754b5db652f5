/*
 * None and Overwrite alias Keep and Replace; Missing is 5, right after Ignore.
 */
namespace Renraro.ImporterCommon
{
    public enum OperationKind
    {
        Keep,
        Add,
        Replace,
        Delete,
        Ignore,
        None = Keep,
        Overwrite = Replace,
        Missing = 5
    }
}
