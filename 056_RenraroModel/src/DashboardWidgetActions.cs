namespace Renraro.Model
{
    public enum DashboardWidgetActions
    {
        GroupBy = 1,
        HasValue = 2,
        TotalCount = 3
    }
}
