/*
 * Admin dashboard fixed to the Renraro type; both constructors pass that type to the base, and
 * Copy duplicates the dashboard as a new one.
 */
using System;

namespace Renraro.Model
{
    /// <summary>
    /// Dashboard of the Renraro type; it has no organization access, so both organization values
    /// are passed as null.
    /// </summary>
    public class DashboardAdminRenraro : DashboardAdmin
    {
        public DashboardAdminRenraro(String userLanguage) : base(DashboardType.Renraro, null, userLanguage)
        {

        }

        public DashboardAdminRenraro(Nullable<int> id, Nullable<int> order, String modifiedBy, Nullable<DateTime> modifiedDate, IDashboard_txtList dashboard_txt,
            IDashboardSectionsAdmin sectionList, IDashboardUserAccessList userAccessList, IDashboardUserGroupAccessList userGroupAccessList,
            String userLanguage) : base(id, DashboardType.Renraro, null, order, modifiedBy, modifiedDate, dashboard_txt, sectionList, userAccessList, userGroupAccessList,
            null, userLanguage)
        {

        }

        public override DashboardAdmin Copy()
        {
            // The copy has no Id or Order, keeps ModifiedBy and ModifiedDate, and receives copies
            // of the text, section, user and user group lists; the casts require each Copy result
            // to implement the matching interface.
            return new DashboardAdminRenraro(null, null, this.ModifiedBy, this.ModifiedDate, this.Dashboard_TxtList.Copy(), (IDashboardSectionsAdmin)this.SectionList.Copy(),
                (IDashboardUserAccessList)this.UserAccessList.Copy(), (IDashboardUserGroupAccessList)this.UserGroupAccessList.Copy(), _userLanguage);
        }
    }
}
