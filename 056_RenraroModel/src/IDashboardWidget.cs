/*
 * Contract for a dashboard widget. It covers which base features, feature, filter item and view
 * the widget reads, how it aggregates and renders, its titles and audit fields, and a cached
 * result with its timestamp. RefreshMode chooses between scheduled refresh and refresh on every
 * load. Settings is a separate read-only view of similar choices.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardWidget
    {
        DashboardType Type { get; }

        DashboardWidgetActions Action { get; set; }

        List<int> BaseFeatureIds { get; set; }

        DateTime CreatedDate { get; }

        int? FeatureId { get; set; }

        int? FilterItemId { get; set; }

        Guid? GroupView { get; set; }

        int? Id { get; }

        DateTime ModifiedDate { get; }

        int? PersonalizedViewId { get; set; }

        DashboardWidgetRefreshMode RefreshMode { get; set; }

        DashboardWidgetData ResultCache { get; set; }

        DateTime ResultCacheTimestamp { get; set; }

        IDashboardWidgetSettings Settings { get; }

        string CreatedBy { get; set; }

        string ModifiedBy { get; set; }

        string SubTitle { get; set; }

        string SystemView { get; set; }

        string Title { get; set; }

        GridViewType? ViewType { get; set; }

        DashboardWidgetTypes? WidgetType { get; set; }

        string UsedOnDashboards { get; }

        bool HideIfNoResult { get; set; }

        void ClearCache();

        string GetViewDisplayName();
    }
}
