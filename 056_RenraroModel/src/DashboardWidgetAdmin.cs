/*
 * Extends the widget for editing titles in several languages. Title and SubTitle read and write
 * the text-list entry whose language matches the user's, ignoring case. Widget_TxtList must be
 * assigned before either is used, and the base constructors called here do not touch Title.
 * Validate applies a fixed sequence of rules, throws on the first failure, and adds extra checks
 * for supplier dashboards.
 */
using Renraro.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    public class DashboardWidgetAdmin : DashboardWidget, IDashboardWidgetAdmin
    {
        private string _userLanguage;

        public IDashboardWidget_txtList Widget_TxtList { get; set; }

        public override string Title
        {
            get
            {
                // Returns the first entry for the user's language, or an empty string when there
                // is none or its title is null.
                return (Widget_TxtList.Where(x => x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault())?.Title ?? "";
            }
            set
            {
                if (Widget_TxtList.Where(x => x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).Any())
                {
                    // Select is lazy, so ToList is what actually runs the lambda and assigns the
                    // title to every matching entry. Without it nothing would change.
                    Widget_TxtList.Where(x => x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).Select(x => { x.Title = value; return x; }).ToList();
                }
                else
                {
                    // With no matching entry, a new text is added for this widget's Id and the
                    // user's language, with an empty string as its last argument.
                    Widget_TxtList.Add(new DashboardWidget_txt(Id, _userLanguage, value, ""));
                }
            }
        }

        public override string SubTitle
        {
            get
            {
                return (Widget_TxtList.Where(x => x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault())?.SubTitle ?? "";
            }
            set
            {
                if (Widget_TxtList.Where(x => x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).Any())
                {
                    // As with Title, ToList forces every entry for the user's language to receive
                    // the subtitle.
                    Widget_TxtList.Where(x => x.Language.Equals(_userLanguage, StringComparison.InvariantCultureIgnoreCase)).Select(x => { x.SubTitle = value; return x; }).ToList();
                }
                else
                {
                    Widget_TxtList.Add(new DashboardWidget_txt(Id, _userLanguage, "", value));
                }
            }
        }

        public DashboardWidgetAdmin(DashboardType type, string userLanguage) : base(type)
        {
            _userLanguage = userLanguage;
            // A new widget starts with a text list seeded for the user's language and a Scheduled
            // refresh mode.
            Widget_TxtList = new DashboardWidget_txtList(_userLanguage);
            RefreshMode = DashboardWidgetRefreshMode.Scheduled;
        }

        public DashboardWidgetAdmin(int? id, DashboardType type, IDashboardWidget_txtList widget_txtList, DashboardWidgetTypes? widgettype, IDashboardWidgetSettings settings, string createdBy, DateTime createdDate, string modifiedBy, DateTime modifiedDate, DateTime? resultCacheTimestamp, DashboardWidgetData resultCache, DashboardWidgetRefreshMode refreshMode, string usedOnDashboards, string userLanguage) : base(id, type, widgettype, settings, createdBy, createdDate, modifiedBy, modifiedDate, resultCacheTimestamp, resultCache, refreshMode, usedOnDashboards)
        {
            _userLanguage = userLanguage;
            Widget_TxtList = widget_txtList;
        }

        public DashboardWidgetAdmin Clone()
        {
            // The clone shares the same text-list object with this widget, and copies the cached
            // result only when one exists.
            return new DashboardWidgetAdmin(Id, Type, Widget_TxtList, WidgetType, Settings, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate, ResultCacheTimestamp, ResultCache?.Clone(), RefreshMode, UsedOnDashboards, _userLanguage);
        }

        public void Validate(int? productFeatureId, IEnumerable<int> validFilterItemIds, IEnumerable<int> validViewIds)
        {
            // Reads the Title override, so only the title in the user's language counts.
            if (string.IsNullOrEmpty(Title))
                throw new DashboardsValidationException(LOC.TEXT(LOC.ID.MISSING_DASHBOARD_WIDGET_TITLE));

            if (Action == DashboardWidgetActions.NotSelected)
                throw new DashboardsValidationException(LOC.TEXT(LOC.ID.MISSING_DASHBOARD_WIDGET_ACTION));

            if (WidgetType == null)
                throw new DashboardsValidationException(LOC.TEXT(LOC.ID.MISSING_DASHBOARD_WIDGET_SECONDARY_TYPE));

            if (!BaseFeatureIds.Any())
                throw new DashboardsValidationException(LOC.TEXT(LOC.ID.MISSING_DASHBOARD_WIDGET_BASEFEATURE_IDS));

            // Every action except TotalCount needs a FeatureId above 99. For example, 99 fails and
            // 100 passes.
            if (Action != DashboardWidgetActions.TotalCount && (FeatureId == null || FeatureId <= 99))
                throw new DashboardsValidationException(LOC.TEXT(LOC.ID.MISSING_DASHBOARD_WIDGET_FEATURE_ID));

            if(Type == DashboardType.Supplier)
            {
                // Supplier widgets accept at most one base feature.
                if(BaseFeatureIds.Count > 1)
                    throw new DashboardsValidationException(LOC.TEXT(LOC.ID.DASHBOARD_WIDGET_ALLTYPE_FEATURE_ID_VALUE_TOO_MANY));

                // The product feature check runs only when a product feature id is given, and that
                // id must be among the base features.
                if (productFeatureId.HasValue && !BaseFeatureIds.Contains((int)productFeatureId))
                    throw new DashboardsValidationException(LOC.TEXT(LOC.ID.DASHBOARD_WIDGET_ALLTYPE_FEATURE_ID_VALUE_NOT_PRODUCT));

                // Filter item and personalized view ids are checked against the allowed ids only
                // when positive, so null or 0 skips the check.
                if(FilterItemId != null && FilterItemId > 0 && !validFilterItemIds.Any(x => x == FilterItemId.Value))
                    throw new DashboardsValidationException(LOC.TEXT(LOC.ID.DASHBOARD_WIDGET_ALLTYPE_FILTERITEM_INVALID));

                if(PersonalizedViewId != null && PersonalizedViewId > 0 && !validViewIds.Any(x => x == PersonalizedViewId.Value))
                    throw new DashboardsValidationException(LOC.TEXT(LOC.ID.DASHBOARD_WIDGET_ALLTYPE_PERSONALIZEDVIEW_INVALID));
            }
        }
    }
}
