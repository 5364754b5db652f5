/*
 * An admin-side widget with editable texts, cloning, and validation against allowed product
 * feature, filter item and view ids.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardWidgetAdmin : IDashboardWidget
    {
        IDashboardWidget_txtList Widget_TxtList { get; set; }

        DashboardWidgetAdmin Clone();

        void Validate(int? productFeatureId, IEnumerable<int> validFilterItemIds, IEnumerable<int> validViewIds);
    }
}
