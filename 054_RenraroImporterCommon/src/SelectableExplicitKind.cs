/*
 * Classifies a feature as explicit or as selectable.
 */
namespace Renraro.ImporterCommon
{
    public enum SelectableExplicitKind
    {
        Explicit, Selectable
    }
}
