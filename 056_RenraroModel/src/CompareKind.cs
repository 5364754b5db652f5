/*
 * Two comparison modes, IgnoreId and IncludeId, with implicit values 0 and 1.
 */
namespace Renraro.Model
{
    public enum CompareKind
    {
        IgnoreId,
        IncludeId
    }
}
