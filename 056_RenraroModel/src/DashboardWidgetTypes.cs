/*
 * Chart kinds for widgets, implicit values 0 to 4; Count is 4.
 */
namespace Renraro.Model
{
    public enum DashboardWidgetTypes
    {
        BarChart,
        HorizontalBarChart,
        PieChart,
        DoughnutChart,
        Count
    }
}
