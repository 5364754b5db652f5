namespace Renraro.Model
{
    /// <summary>
    /// Cached result of a dashboard widget, as stored (serialized) with the widget.
    /// </summary>
    public class DashboardWidgetData
    {
        public IDashboardWidget Widget { get; }
        public string Data { get; }

        public DashboardWidgetData(IDashboardWidget widget, string data)
        {
            Widget = widget;
            Data = data;
        }

        public DashboardWidgetData Clone()
        {
            return new DashboardWidgetData(Widget, Data);
        }
    }
}
