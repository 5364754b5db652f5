namespace Renraro.Model
{
    /// <summary>
    /// Localized title and subtitle of a dashboard widget for one language.
    /// </summary>
    public class DashboardWidget_txt
    {
        public int? Id { get; protected set; }
        public int? WidgetId { get; set; }
        public string Language { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }

        public DashboardWidget_txt(int? id, int? widgetId, string language, string title, string subTitle)
        {
            Id = id;
            WidgetId = widgetId;
            Language = language;
            Title = title ?? "";
            SubTitle = subTitle ?? "";
        }

        public DashboardWidget_txt(int? widgetId, string language, string title, string subTitle) : this(null, widgetId, language, title, subTitle)
        {
        }

        public DashboardWidget_txt Clone()
        {
            return new DashboardWidget_txt(Id, WidgetId, Language, Title, SubTitle);
        }
    }
}
