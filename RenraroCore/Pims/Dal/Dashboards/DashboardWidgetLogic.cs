using System;
using Renraro.Model;

namespace Pims.Dal.Dashboards
{
    /// <summary>
    /// Dashboard widget results. The widget query engine is not part of this build, so updating a
    /// widget's result cache fails with that message.
    /// </summary>
    public static class DashboardWidgetLogic
    {
        public static void UpdateCacheAndReloadData(IDashboardWidgetAdmin widget, ISesInfo sesInfo)
        {
            throw new NotSupportedException("The dashboard widget result cache cannot be updated: the widget query engine is not part of this build.");
        }
    }
}
