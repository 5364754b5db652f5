/*
 * One named dashboard text in a given language, which can copy and validate itself.
 */
namespace Renraro.Model
{
    public interface IDashboard_txt
    {
        int? DashboardId { get; set; }
        /// <summary>
        /// Id has no setter here, unlike DashboardId.
        /// </summary>
        int? Id { get; }
        string Language { get; set; }
        string Name { get; set; }
        Dashboard_txt Copy();
        void Validate();
    }
}
