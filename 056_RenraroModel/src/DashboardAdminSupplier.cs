/*
 * Admin dashboard fixed to the Supplier type; unlike the Renraro variant, it takes an organization
 * access type and an organization access list.
 */
using System;

namespace Renraro.Model
{
    public class DashboardAdminSupplier : DashboardAdmin
    {
        /// <summary>
        /// The access type parameter is not nullable, so OrganizationAccessType always has a value
        /// in this class.
        /// </summary>
        public DashboardAdminSupplier(DashboardOrganizationAccessType organizationAccessType, String userLanguage) : base(DashboardType.Supplier, organizationAccessType, userLanguage)
        {

        }

        public DashboardAdminSupplier(Nullable<int> id, DashboardOrganizationAccessType organizationAccessType, Nullable<int> order, String modifiedBy, Nullable<DateTime> modifiedDate,
            IDashboard_txtList dashboard_txt, IDashboardSectionsAdmin sectionList, IDashboardUserAccessList userAccessList, IDashboardUserGroupAccessList userGroupAccessList,
            DashboardOrganizationAccessList organizationAccessList, String userLanguage) : base(id, DashboardType.Supplier, organizationAccessType, order, modifiedBy, modifiedDate, dashboard_txt,
            sectionList, userAccessList, userGroupAccessList, organizationAccessList, userLanguage)
        {

        }

        public override DashboardAdmin Copy()
        {
            // Reading .Value depends on that rule; the copy drops Id and Order, keeps the modifier
            // data, and copies every list, including the organization access list.
            return new DashboardAdminSupplier(null, this.OrganizationAccessType.Value, null, this.ModifiedBy, this.ModifiedDate, this.Dashboard_TxtList.Copy(),
                (IDashboardSectionsAdmin)this.SectionList.Copy(), (IDashboardUserAccessList)this.UserAccessList.Copy(), (IDashboardUserGroupAccessList)this.UserGroupAccessList.Copy(),
                this.OrganizationAccessList.Copy(), _userLanguage);
        }
    }
}
