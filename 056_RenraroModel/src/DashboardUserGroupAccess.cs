/*
 * Links one user group to a dashboard by id. Copy keeps the group but leaves Id and DashboardId
 * null, so the link is detached from its original dashboard.
 */
namespace Renraro.Model
{
    public class DashboardUserGroupAccess
    {
        public int? Id { get; protected set; }
        public int? DashboardId { get; set; }
        public UserGroup Group { get; private set; }

        public DashboardUserGroupAccess(int? id, int? dashboardId, UserGroup group)
        {
            Id = id;
            DashboardId = dashboardId;
            Group = group;
        }

        /// <summary>
        /// Id is not assigned here and stays null.
        /// </summary>
        public DashboardUserGroupAccess(int? dashboardId, UserGroup group)
        {
            DashboardId = dashboardId;
            Group = group;
        }

        public DashboardUserGroupAccess Copy()
        {
            return new DashboardUserGroupAccess(null, Group);
        }
    }
}
