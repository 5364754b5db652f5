/*
 * Names of widget setting entries; member order fixes their implicit values 0 through 10, so
 * inserting a member shifts every later value.
 */
namespace Renraro.Model
{
    public enum DashboardWidgetSetting
    {
        Settings,
        Action,
        BaseFeatureID,
        FeatureID,
        FilterItemID,
        View,
        ViewType,
        SystemView,
        GroupGuidView,
        PersonalizedViewID,
        HideIfNoResult
    }
}
