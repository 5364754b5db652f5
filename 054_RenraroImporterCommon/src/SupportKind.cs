/*
 * Supported, not supported because selectable, or not supported at all.
 */
namespace Renraro.ImporterCommon
{
    public enum SupportKind
    {
        Supported,
        NotSupportedSinceSelectable,
        NotSupported
    }
}
