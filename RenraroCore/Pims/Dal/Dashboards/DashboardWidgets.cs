using System;
using Renraro.Model;

namespace Pims.Dal.Dashboards
{
    /// <summary>
    /// Dashboard widgets. The widget store and its query engine are not part of this build, so
    /// reading a widget fails with that message (the scheduler records the task as failed).
    /// </summary>
    public class DashboardWidgets : DalBase
    {
        public DashboardWidgets(string connectionString) : base(connectionString)
        {
        }

        public IDashboardWidgetAdmin GetWidget(int widgetId, ISesInfo sesInfo)
        {
            throw new NotSupportedException($"Dashboard widget {widgetId} cannot be read: the dashboard widget store is not part of this build.");
        }
    }
}
