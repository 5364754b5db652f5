/*
 * Two share states, NotShared (0) and Shared (1).
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum ShareKind
    {
        NotShared,
        Shared
    }
}
