/*
 * Places one widget on a dashboard, giving its order, section, title, subtitle and the widget
 * itself.
 */
namespace Renraro.Model
{
    public interface IDashboardWidgetStructure
    {
        /// <summary>
        /// Id and WidgetId are read-only here, while the placement, titles and widget can be
        /// changed.
        /// </summary>
        int? Id { get; }
        bool IsLineBreak { get; }
        int? Order { get; set; }
        int? SectionId { get; set; }
        string SubTitle { get; set; }
        string Title { get; set; }
        IDashboardWidget Widget { get; set; }
        int? WidgetId { get; }
    }
}
