/*
 * Links a dashboard to one organization through an optional row id and an optional dashboard id.
 */
using System;

namespace Renraro.Model
{
    public class DashboardOrganizationAccess
    {
        public Nullable<int> Id { get; set; }
        public Nullable<int> DashboardId { get; set; }



        #region Organization
        public IOrganization Organization { get; set; }
        #endregion


        public DashboardOrganizationAccess(Nullable<int> id, Nullable<int> dashboardId,  IOrganization organization)
        {
            Id = id;
            DashboardId = dashboardId;



            #region Organization
            this.Organization = organization;
            #endregion
        }

        public DashboardOrganizationAccess(Nullable<int> dashboardId, IOrganization organization)
        {
            DashboardId = dashboardId;



            #region Organization
            this.Organization = organization;
            #endregion
        }

        public DashboardOrganizationAccess Copy()
        {
            // The copy has no Id or DashboardId, and it holds the same Organization object as the
            // original rather than a duplicate.
            return new DashboardOrganizationAccess(null, this.Organization);
        }
    }
}
