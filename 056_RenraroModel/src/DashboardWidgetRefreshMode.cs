namespace Renraro.Model
{
    public enum DashboardWidgetRefreshMode
    {
        /// <summary>
        /// Results will be refreshed only if refreshed by task on scheduled interval.
        /// </summary>
        Scheduled,

        /// <summary>
        /// Results will be refreshed on every dashboard load.
        /// </summary>
        OnEveryLoad,
    }
}
