/*
 * Represents a dashboard widget: its type, titles, action and query settings, audit fields and a
 * cached result. Settings is a computed view. Reading it builds a settings object from the
 * individual properties, and assigning it, which only initialize does, spreads the values back
 * out. The Action and ViewType setters reset dependent fields, so the order of assignments changes
 * the outcome. Both full constructors share initialize, and one of them builds the cached result
 * from a string.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public class DashboardWidget : IDashboardWidget
    {
        private DashboardWidgetActions action;
        private GridViewType? viewType;

        public int? Id { get; protected set; }
        public DashboardType Type { get; set; }
        public virtual string Title { get; set; }
        public virtual string SubTitle { get; set; }
        public DashboardWidgetTypes? WidgetType { get; set; }
        public IDashboardWidgetSettings Settings
        {
            get
            {
                // Each read constructs a new settings object from the current property values.
                return new DashboardWidgetSettings(Action, BaseFeatureIds, FeatureId, FilterItemId, ViewType, SystemView, GroupView, PersonalizedViewId, HideIfNoResult);
            }
            private set
            {
                // Writing the field instead of the Action property skips that property's side
                // effects on WidgetType and ResultCache.
                action = value.Action;
                BaseFeatureIds = value.BaseFeatureIDs;
                FeatureId = value.FeatureID;
                FilterItemId = value.FilterItemID;
                // This goes through the ViewType setter, so a null view type first blanks the
                // three view selectors. The next three lines then overwrite them with the
                // settings' own values.
                ViewType = value.ViewType;
                SystemView = value.SystemView;
                GroupView = value.GroupGuidView;
                PersonalizedViewId = value.PersonalizedViewID;
                HideIfNoResult = value.HideIfNoResult;
            }
        }

        public string CreatedBy { get; set; } = "";
        public DateTime CreatedDate { get; private set; }
        public string ModifiedBy { get; set; } = "";
        public DateTime ModifiedDate { get; private set; }
        public DateTime ResultCacheTimestamp { get; set; }
        public DashboardWidgetData ResultCache { get; set; }
        public DashboardWidgetRefreshMode RefreshMode { get; set; }

        // Backing properties
        public DashboardWidgetActions Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;

                // NotSelected clears the widget type and the cached result, and TotalCount forces
                // the Count widget type. Any other action leaves WidgetType unchanged.
                switch(action)
                {
                    case DashboardWidgetActions.NotSelected:
                        WidgetType = null;
                        ResultCache = null;
                        break;
                    case DashboardWidgetActions.TotalCount:
                        WidgetType = DashboardWidgetTypes.Count;
                        break;
                }
            }
        }

        public List<int> BaseFeatureIds { get; set; } = new List<int>();
        public int? FeatureId { get; set; }
        public int? FilterItemId { get; set; }
        public bool HideIfNoResult { get; set; }

        public GridViewType? ViewType
        {
            get
            {
                return viewType;
            }
            set
            {
                viewType = value;

                // Clearing the view type resets SystemView to an empty string rather than null,
                // and sets the other two selectors to null.
                if(!value.HasValue)
                {
                    SystemView = string.Empty;
                    GroupView = null;
                    PersonalizedViewId = null;
                }
            }
        }
        public string SystemView { get; set; }
        public Guid? GroupView { get; set; }
        public int? PersonalizedViewId { get; set; }
        public string UsedOnDashboards { get; private set; }

        public DashboardWidget(DashboardType type)
        {
            Type = type;
        }

        public DashboardWidget(int id, DashboardType type, string title, string subTitle, DashboardWidgetTypes widgetType, IDashboardWidgetSettings settings, string createdBy, DateTime createdDate, string modifiedBy, DateTime modifiedDate, DateTime? resultCacheTimestamp, string resultCache, DashboardWidgetRefreshMode refreshMode, string usedOnDashboards)
        {
            // Runs first, and the lines after it then fill the fields that initialize does not
            // take.
            initialize(type, widgetType, settings, createdBy, modifiedBy, refreshMode, usedOnDashboards);

            Id = id;
            Title = title;
            SubTitle = subTitle;
            CreatedDate = createdDate;
            ModifiedDate = modifiedDate;
            // A missing cache timestamp defaults to the current UTC time with its kind set to
            // Unspecified.
            ResultCacheTimestamp = resultCacheTimestamp ?? DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Unspecified);
            // A cached result is built from the text only when it is non-empty; otherwise the
            // widget has no cache.
            ResultCache = !string.IsNullOrEmpty(resultCache) ? new DashboardWidgetData(this, resultCache) : null;
        }

        /// <summary>
        /// Unlike the string-based constructor, this one leaves Title and SubTitle unset and takes
        /// an already built cache object.
        /// </summary>
        public DashboardWidget(int? id, DashboardType type, DashboardWidgetTypes? widgetType, IDashboardWidgetSettings settings, string createdBy, DateTime createdDate, string modifiedBy, DateTime modifiedDate, DateTime? resultCacheTimestamp, DashboardWidgetData resultCache, DashboardWidgetRefreshMode refreshMode, string usedOnDashboards)
        {
            initialize(type, widgetType, settings, createdBy, modifiedBy, refreshMode, usedOnDashboards);

            Id = id;
            CreatedDate = createdDate;
            ModifiedDate = modifiedDate;
            ResultCacheTimestamp = resultCacheTimestamp ?? DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Unspecified);
            ResultCache = resultCache;
        }

        private void initialize(DashboardType type, DashboardWidgetTypes? widgetType, IDashboardWidgetSettings settings, string createdBy, string modifiedBy, DashboardWidgetRefreshMode refreshMode, string usedOnDashboards)
        {
            Type = type;
            WidgetType = widgetType;
            // WidgetType is set before Settings. Because the Settings setter bypasses the Action
            // setter, the given widget type stays as passed even for NotSelected or TotalCount
            // actions.
            Settings = settings;
            CreatedBy = createdBy;
            ModifiedBy = modifiedBy;
            RefreshMode = refreshMode;
            UsedOnDashboards = usedOnDashboards;
        }

        public void ClearCache()
        {
            // Only the cached data is dropped, and ResultCacheTimestamp keeps its value.
            ResultCache = null;
        }

        /// <summary>
        /// Returns the text for the selected view kind: the system view name, the group Guid as
        /// text, or the personalized view id as text. It returns null when no view type is set or
        /// the kind is not one of these three. Example: PersonalizedViewID with id 42 gives "42".
        /// </summary>
        public string GetViewDisplayName()
        {
            string viewDisplayName = null;

            if(ViewType != null)
            {
                switch ((GridViewType)ViewType)
                {
                    case GridViewType.SystemView:
                        viewDisplayName = SystemView;
                        break;
                    case GridViewType.Group:
                        viewDisplayName = GroupView?.ToString();
                        break;
                    case GridViewType.PersonalizedViewID:
                        viewDisplayName = PersonalizedViewId?.ToString();
                        break;
                }
            }

            return viewDisplayName;
        }

    }
}
