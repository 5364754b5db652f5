/*
 * Include or ignore order; the two value-only names are aliases of these.
 */
namespace Renraro.ImporterCommon
{
    public enum OrderCompareKind
    {
        IncludeOrder, IgnoreOrder, OrderedCompareValueOnly = IncludeOrder, UnorderedCompareValueOnly = IgnoreOrder
    }
}
