/*
 * Dataset ids whose names share values, so -1, 0 and 1 each have several names.
 */
namespace Renraro.Model
{
    public enum DashboardWidgetDataSetId
    {
        Untagged = -1,
        BooleanNotSet = -1,

        UntagedTotalCount = 0,
        TotalCount = 0,
        WithValue = 0,
        BooleanFalse = 0,

        BooleanTrue = 1,
        WithoutValue = 1
    }
}
