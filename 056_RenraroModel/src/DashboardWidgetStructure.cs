namespace Renraro.Model
{
    /// <summary>
    /// Placement of one widget (or a line break when no widget is set) in a dashboard section.
    /// </summary>
    public class DashboardWidgetStructure : IDashboardWidgetStructure
    {
        public int? Id { get; protected set; }
        public int? SectionId { get; set; }
        public int? Order { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public IDashboardWidget Widget { get; set; }
        public int? WidgetId { get { return Widget?.Id; } }
        public bool IsLineBreak { get { return Widget == null; } }

        public DashboardWidgetStructure(int? id, int? sectionId, int? order, IDashboardWidget widget)
        {
            Id = id;
            SectionId = sectionId;
            Order = order;
            Widget = widget;
            Title = widget?.Title;
            SubTitle = widget?.SubTitle;
        }
    }
}
