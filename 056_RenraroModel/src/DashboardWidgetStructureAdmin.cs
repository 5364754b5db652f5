namespace Renraro.Model
{
    /// <summary>
    /// Editable widget placement; Copy drops the ids so the placement can be saved under a new section.
    /// </summary>
    public class DashboardWidgetStructureAdmin : DashboardWidgetStructure
    {
        public DashboardWidgetStructureAdmin(int? id, int? sectionId, int? order, IDashboardWidget widget) : base(id, sectionId, order, widget)
        {
        }

        public DashboardWidgetStructureAdmin Copy()
        {
            return new DashboardWidgetStructureAdmin(null, null, Order, Widget);
        }
    }
}
