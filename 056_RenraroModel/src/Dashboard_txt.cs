using Renraro.Localization;

namespace Renraro.Model
{
    /// <summary>
    /// Localized name of a dashboard for one language.
    /// </summary>
    public class Dashboard_txt : IDashboard_txt
    {
        public int? Id { get; protected set; }
        public int? DashboardId { get; set; }
        public string Language { get; set; }
        public string Name { get; set; }

        public Dashboard_txt(int? id, int? dashboardId, string language, string name)
        {
            Id = id;
            DashboardId = dashboardId;
            Language = language;
            Name = name ?? "";
        }

        public Dashboard_txt(int? dashboardId, string language, string name) : this(null, dashboardId, language, name)
        {
        }

        public Dashboard_txt Copy()
        {
            return new Dashboard_txt(null, null, Language, Name);
        }

        public void Validate()
        {
            if (Name.Length > DashboardConstants.MaxDashboardNameLength)
                throw new DashboardValidationException(LOC.TEXT(LOC.ID.DASHBOARD_NAME_MAXIMUM_LENGTH_REACHED, DashboardConstants.MaxDashboardNameLength));
        }
    }
}
