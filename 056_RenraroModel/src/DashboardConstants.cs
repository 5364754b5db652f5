/*
 * Maximum lengths, 100 each, for dashboard names and dashboard section names.
 */
namespace Renraro.Model
{
    public static class DashboardConstants
    {
        public const int MaxDashboardNameLength = 100;
        public const int MaxDashboardSectionNameLength = 100;
    }
}
