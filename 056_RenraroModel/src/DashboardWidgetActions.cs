/*
 * Widget aggregation choice; NotSelected is 0, so it is the default value.
 */
namespace Renraro.Model
{
    public enum DashboardWidgetActions
    {
        NotSelected = 0,
        GroupBy = 1,
        HasValue = 2,
        TotalCount = 3
    }
}
