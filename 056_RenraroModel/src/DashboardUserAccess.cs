/*
 * Links one user to a dashboard by id. Copy keeps the user but leaves both Id and DashboardId
 * null, so the link can be attached to another dashboard.
 */
namespace Renraro.Model
{
    public class DashboardUserAccess
    {
        public int? Id { get; protected set; }
        public int? DashboardId { get; set; }
        public User User { get; private set; }

        public DashboardUserAccess(int? id, int? dashboardId, User user)
        {
            Id = id;
            DashboardId = dashboardId;
            User = user;
        }

        /// <summary>
        /// Id is not assigned here and stays null.
        /// </summary>
        public DashboardUserAccess(int? dashboardId, User user)
        {
            DashboardId = dashboardId;
            User = user;
        }

        public DashboardUserAccess Copy()
        {
            return new DashboardUserAccess(null, User);
        }
    }
}
