/*
 * Two-valued choice between From and To for a parent.
 */
namespace Renraro.ImporterCommon
{
    public enum ParentFromOrToKind
    {
        From, To
    }
}
