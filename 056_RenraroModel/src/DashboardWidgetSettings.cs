using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// The stored settings of a dashboard widget; GetAsXml gives the form they are saved in.
    /// </summary>
    public class DashboardWidgetSettings : IDashboardWidgetSettings
    {
        public DashboardWidgetActions Action { get; }
        public List<int> BaseFeatureIDs { get; }
        public int? FeatureID { get; }
        public int? FilterItemID { get; }
        public GridViewType? ViewType { get; }
        public string SystemView { get; }
        public Guid? GroupGuidView { get; }
        public int? PersonalizedViewID { get; }
        public bool HideIfNoResult { get; }

        public DashboardWidgetSettings(DashboardWidgetActions action, List<int> baseFeatureIds, int? featureId, int? filterItemId, GridViewType? viewType,
            string systemView, Guid? groupView, int? personalizedViewId, bool hideIfNoResult)
        {
            Action = action;
            BaseFeatureIDs = baseFeatureIds ?? new List<int>();
            FeatureID = featureId;
            FilterItemID = filterItemId;
            ViewType = viewType;
            SystemView = systemView;
            GroupGuidView = groupView;
            PersonalizedViewID = personalizedViewId;
            HideIfNoResult = hideIfNoResult;
        }

        public XDocument GetAsXml()
        {
            return new XDocument(new XElement("Settings",
                new XElement(nameof(Action), Action),
                new XElement(nameof(BaseFeatureIDs), BaseFeatureIDs.Select(id => new XElement("ID", id))),
                new XElement(nameof(FeatureID), FeatureID),
                new XElement(nameof(FilterItemID), FilterItemID),
                new XElement(nameof(ViewType), ViewType),
                new XElement(nameof(SystemView), SystemView),
                new XElement(nameof(GroupGuidView), GroupGuidView),
                new XElement(nameof(PersonalizedViewID), PersonalizedViewID),
                new XElement(nameof(HideIfNoResult), HideIfNoResult)));
        }
    }
}
