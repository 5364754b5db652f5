/*
 * Read-only widget settings: aggregation action, base features, feature, filter item, view choice
 * by group guid, personalized id or system view, the hide flag, and an XML form.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Model
{
    public interface IDashboardWidgetSettings
    {
        DashboardWidgetActions Action { get; }

        List<int> BaseFeatureIDs { get; }

        int? FeatureID { get; }

        int? FilterItemID { get; }

        Guid? GroupGuidView { get; }

        int? PersonalizedViewID { get; }

        string SystemView { get; }

        GridViewType? ViewType { get; }

        bool HideIfNoResult { get; }

        XDocument GetAsXml();
    }
}
